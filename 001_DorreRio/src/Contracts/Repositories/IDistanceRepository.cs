/*
 * Declares distance storage with reads of the whole distance collection and of a single entry by
 * distance code.
 */
using DorreRio.Entities;
using DorreRio.Models.QueryResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IDistanceRepository : IGenericRepository<DistanceEntity>
    {
        Task<IEnumerable<DistanceEntity>> GetDistanceCollectionAsync();

        Task<DistanceEntity> GetDistanceAsync(string distanceCode);
    }
}
