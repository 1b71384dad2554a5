/*
 * Fetches the stored server-time row for an email address, or null when there is none.
 */
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class ServerTimeRepository : GenericRepository<ServerTimeEntity>, IServerTimeRepository
    {
        public ServerTimeRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<ServerTimeEntity> GetForEmailAddressAsync(string emailAddress)
        {
            // No ordering is applied, so this code does not fix which row is returned when several
            // share the address.
            return (await GetWhereAsync(st => st.EmailAddress == emailAddress).ConfigureAwait(false)).FirstOrDefault();
        }
    }
}
