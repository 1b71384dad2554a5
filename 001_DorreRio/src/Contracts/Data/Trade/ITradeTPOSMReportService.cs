/*
 * Declares TPOSM reports at two levels, a customer record and a customer product record, each
 * saved from its own request and fetched back by GUID as an entity.
 */
using DorreRio.Entities.Trade;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeTPOSMReportService
    {
        Task<bool> SaveTradeTPOSMCustomerReportAsync(SaveTPOSMCustomerRequest requests);

        Task<TradeTPOSMCustomerEntity> GetTradeTPOSMCustomerReportGuidAsync(Guid guid);

        Task<bool> SaveTradeTPOSMCustomerProductReportAsync(SaveTPOSMCustomerProductRequest requests);

        Task<TradeTPOSMCustomerProductEntity> GetTradeTPOSMCustomerProductReportGuidAsync(Guid guid);

        /// <summary>
        /// Returns saved report requests; the last-updated time is optional and defaults to null.
        /// </summary>
        Task<IEnumerable<SaveTradeTPOSMCutomerReportRequest>> GetSaveTradeTPOSMCustomerReportRequest(DateTime? lastUpdatedAt = null);
    }
}
