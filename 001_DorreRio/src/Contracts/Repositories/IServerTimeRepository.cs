/*
 * Extends the generic repository for ServerTimeEntity with one lookup keyed by email address.
 */
using DorreRio.Entities;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IServerTimeRepository : IGenericRepository<ServerTimeEntity>
    {
        Task<ServerTimeEntity> GetForEmailAddressAsync(string emailAddress);
    }
}
