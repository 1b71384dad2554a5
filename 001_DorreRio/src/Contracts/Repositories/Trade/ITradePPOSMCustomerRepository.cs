/*
 * Extends the generic repository for TradePPOSMCustomerEntity with a single-entity save that
 * returns bool. It adds a read filtered by a nullable last-updated time.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradePPOSMCustomerRepository : IGenericRepository<TradePPOSMCustomerEntity>
    {
        Task<bool> SaveTradePPOSMCustomerReportAsync(TradePPOSMCustomerEntity entity);
        Task<IEnumerable<TradePPOSMCustomerEntity>> GetAllPPOSMCustomerAsync(DateTime? lastUpdatedAt);
    }
}
