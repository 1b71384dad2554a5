/*
 * Extends the generic repository for TradeOrderEntity with a save and two reads: one by an
 * optional last-updated time, and one by user email and order date.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeOrderRepository : IGenericRepository<TradeOrderEntity>
    {
        /// <summary>
        /// Saves a sequence of orders rather than one, and reports success as a single bool.
        /// </summary>
        Task<bool> SaveTradeOrder(IEnumerable<TradeOrderEntity> entity);

        Task<IEnumerable<TradeOrderEntity>> GetAllTradeOrderReportsAsync(DateTime? lastUpdatedAt);

        Task<IEnumerable<TradeOrderEntity>> GetAllTradeOrderReportsByDateAsync(string userEmail, DateTime tradeOderDateTime);
    }
}
