/*
 * Adds two deletes to the generic repository for LoginLogEntity, one for a single entity and one
 * for a sequence. Each returns a task of int.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ILoginLogRepository : IGenericRepository<LoginLogEntity>
    {
        Task<int> DeleteAsync(LoginLogEntity entity);

        Task<int> DeleteAsync(IEnumerable<LoginLogEntity> entities);
    }
}
