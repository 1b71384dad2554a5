/*
 * Extends the generic repository for TradeTPOSMCustomerProductEntity with a single-entity lookup
 * by GUID, a single-entity save that returns bool, and a listing keyed by a GUID.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeTPOSMCustomerProductReportRepository : IGenericRepository<TradeTPOSMCustomerProductEntity>
    {
        /// <summary>
        /// Returns one entity for a GUID, while GetAllCustomerReportProductsAsync returns a
        /// sequence for a GUID.
        /// </summary>
        Task<TradeTPOSMCustomerProductEntity> GetTradeTPOSMCustomerProductReportGuidAsync(Guid guid);

        Task<bool> SaveTradeTPOSMCustomerProductReportAsync(TradeTPOSMCustomerProductEntity entity);

        Task<IEnumerable<TradeTPOSMCustomerProductEntity>> GetAllCustomerReportProductsAsync(Guid guid);
    }
}
