/*
 * Extends the generic repository for TPOSMPPOSMTypeEntity with two parameterless listings,
 * GetTPOSMList and GetPPOSMList, over the same entity type.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITPOSMPPOSMTypeRepository : IGenericRepository<TPOSMPPOSMTypeEntity>
    {
        Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetTPOSMList();
        Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetPPOSMList();
    }
}
