/*
 * Declares reads of the TPOSM and PPOSM type lists, which share one DTO type, and saving a PPOSM
 * entry.
 */
using DorreRio.Models.Dtos.Trade;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITPOSMPPOSMTypeService
    {
        Task<IEnumerable<TPOSMPPOSMTypeDto>> GetTPOSMList();

        Task<IEnumerable<TPOSMPPOSMTypeDto>> GetPPOSMList();

        Task<bool> SavePPOSMAsync(PPOSMCreateDto pPOSMCreateDto);
    }
}
