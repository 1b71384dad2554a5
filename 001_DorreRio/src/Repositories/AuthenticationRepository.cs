/*
 * Stores the user's authentication record together with its application configuration and naming
 * scheme children. InsertOrUpdateAsync matches records on Uuid. A new record is inserted with its
 * children. For an existing record, the stored keys are first copied onto the incoming objects so
 * the updates hit the same rows. UpdateScheduleLockedDaysAsync changes one setting on the stored
 * configuration of the user found by email address.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class AuthenticationRepository : GenericRepository<AuthenticationEntity>, IAuthenticationRepository
    {
        public AuthenticationRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task UpdateScheduleLockedDaysAsync(int lockedDays, string emailAddress)
        {
            // Only the first record with this email address is changed.
            var authentication = (await GetAllWithChildrenAsync(x => x.EmailAddress == emailAddress, true))
                .FirstOrDefault();

            if (authentication == null)
                return;

            authentication.ApplicationConfiguration.ScheduleLockedDays = lockedDays;

            // The method returns only after the write finishes, so any failure reaches the caller.
            await _databaseService.DbContext.UpdateAsync(authentication.ApplicationConfiguration);
        }

        public async Task InsertOrUpdateAsync(AuthenticationEntity authentication)
        {
            var savedAuthentications = await GetAllWithChildrenAsync(a => a.Uuid == authentication.Uuid, false);
            var savedAuthentication = savedAuthentications.FirstOrDefault();

            if (savedAuthentication == null)
            {
                // The insert completes before the method returns.
                await AddWithChildrenAsync(authentication, true);
                return;
            }

            // Keeps the stored UserId, so the incoming object updates the existing row whatever
            // key it arrived with.
            authentication.UserId = savedAuthentication.UserId;
            authentication.Uuid = savedAuthentication.Uuid;

            await UpdateAsync(authentication);
            // Children are updated after the parent, each reusing the stored row's ids; a missing
            // incoming child is skipped, not deleted.
            await UpdateAppConfigurationAsync(authentication.ApplicationConfiguration, savedAuthentication.ApplicationConfiguration);
            await UpdateNamingSchemeAsync(authentication.ApplicationNamingScheme, savedAuthentication.ApplicationNamingScheme);
        }

        private async Task UpdateAppConfigurationAsync(ApplicationConfigurationEntity toUpdate, ApplicationConfigurationEntity fromDb)
        {
            if (toUpdate == null)
                return;

            toUpdate.UserId = fromDb.UserId;
            toUpdate.ApplicationConfigurationId = fromDb.ApplicationConfigurationId;
            // ScheduleLockedDays is taken from the stored row, so a full refresh keeps the value
            // set through UpdateScheduleLockedDaysAsync.
            toUpdate.ScheduleLockedDays = fromDb.ScheduleLockedDays;

            await _databaseService.DbContext.UpdateAsync(toUpdate);
        }

        private async Task UpdateNamingSchemeAsync(ApplicationNamingSchemeEntity toUpdate, ApplicationNamingSchemeEntity fromDb)
        {
            if (toUpdate == null)
                return;

            toUpdate.UserId = fromDb.UserId;
            toUpdate.ApplicationNamingSchemeId = fromDb.ApplicationNamingSchemeId;

            await _databaseService.DbContext.UpdateAsync(toUpdate);
        }
    }
}
