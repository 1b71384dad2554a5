/*
 * Declares two queries that return the TPOSM and the PPOSM item-type rows, on top of the generic
 * repository's standard operations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITPOSMPPOSMTypeRepository : IGenericRepository<TPOSMPPOSMTypeEntity>
    {
        Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetPPOSMList();
        Task<IEnumerable<TPOSMPPOSMTypeEntity>> GetTPOSMList();
    }
}
