/*
 * Contract for signing in by email and password or by a remembered login, signing out, and a
 * synchronous authenticated check.
 */
using DorreRio.Models;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IAuthenticationService
    {
        Task<AuthenticationDto> AuthenticateAsync(string email, string password);
        Task LogoutAsync();
        Task<bool> CanAuthenticateViaRememberMe();
        Task AuthenticateViaRememberMe();
        bool IsUserAuthenticated();
    }
}
