/*
 * Adds deletion of login logs matched by LoginLogUuid instead of by primary key, for one entry or
 * a batch. Both overloads return the number of rows removed.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class LoginLogRepository : GenericRepository<LoginLogEntity>, ILoginLogRepository
    {
        public LoginLogRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<int> DeleteAsync(LoginLogEntity entity) => await _databaseService.DbContext.Table<LoginLogEntity>().DeleteAsync(log => log.LoginLogUuid == entity.LoginLogUuid);
        
        public async Task<int> DeleteAsync(IEnumerable<LoginLogEntity> entities)
        {
            var loginLogUuids = entities.Select(log => log.LoginLogUuid).ToList();
            // The expression captures the UUID list, and sqlite-net turns it into an SQL IN test,
            // so an empty input deletes nothing.
            var result = await _databaseService.DbContext.Table<LoginLogEntity>().DeleteAsync(log => loginLogUuids.Contains(log.LoginLogUuid));

            return result;

        }
    }
}
