/*
 * Holds saved sign-in credentials and whether the user chose to be remembered.
 */
namespace DorreRio.Models
{
    public class AutoLogin
    {
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsRememberMe { get; set; }
    }
}
