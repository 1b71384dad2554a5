/*
 * Returns item-type rows split by their ItemType text, using the generic repository's filtered
 * fetch.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Contracts.Data;
using DorreRio.Entities;

namespace DorreRio.Repositories.Trade
{
    public class TPOSMPPOSMTypeRepository : GenericRepository<TPOSMPPOSMTypeEntity>, ITPOSMPPOSMTypeRepository
    {
        public TPOSMPPOSMTypeRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }

        public async Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetPPOSMList()
        {
            await GetAllAsync();
            // Matches rows whose ItemType is exactly "PPOSM". Rows with any other ItemType appear
            // in neither this list nor the TPOSM list.
            return await GetWhereAsync(ac => ac.ItemType == "PPOSM");
        }

        public async Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetTPOSMList()
        {

            return await GetWhereAsync(ac => ac.ItemType == "TPOSM");
        }

    }
}
