/*
 * Extends the generic repository for TradeTPOSMCustomerEntity with a lookup by GUID, a
 * single-entity save that returns bool, and a listing filtered by a nullable last-updated time.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeTPOSMCustomerReportRepository : IGenericRepository<TradeTPOSMCustomerEntity>
    {
        Task<TradeTPOSMCustomerEntity> GetTradeTPOSMCustomerReportGuidAsync(Guid guid);

        Task<bool> SaveTradeTPOSMCustomerReportAsync(TradeTPOSMCustomerEntity entity);

        Task<IEnumerable<TradeTPOSMCustomerEntity>> GetAllCustomerReportsAsync(DateTime? lastUpdatedAt);
    }
}
