/*
 * Declares authentication storage with an insert-or-update save and a way to set schedule locked
 * days for an email address.
 */
using DorreRio.Entities;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IAuthenticationRepository : IGenericRepository<AuthenticationEntity>
    {
        Task UpdateScheduleLockedDaysAsync(int lockedDays, string emailAddress);

        Task InsertOrUpdateAsync(AuthenticationEntity authentication);
    }
}
