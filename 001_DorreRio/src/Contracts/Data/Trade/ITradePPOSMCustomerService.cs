/*
 * Declares saving a PPOSM customer report from a create DTO and reading back all saved PPOSM
 * requests, with an optional last-updated time.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults.Doctor;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradePPOSMCustomerService
    {
        Task<bool> SaveTradePPOSMCustomerReportAsync(PPOSMCreateDto requests);

        Task<IEnumerable<SavePPOSMRequest>> GetAllPPOSMCustomerAsync(DateTime? lastUpdatedAt = null);
    }
}
