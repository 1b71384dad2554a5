/*
 * Extends the generic repository for TradeCustomerProductStockEntity with a bulk save that returns
 * bool. It adds two reads: one by an optional last-updated time, and one by user email and
 * reporting date.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeStockReportRepository : IGenericRepository<TradeCustomerProductStockEntity>
    {
        /// <summary>
        /// Takes a sequence, so a whole stock report is saved in one call with one success flag.
        /// </summary>
        Task<bool> SaveTradeStockReportAsync(IEnumerable<TradeCustomerProductStockEntity> entity);

        Task<IEnumerable<TradeCustomerProductStockEntity>> GetAllTradeSTockReportsAsync(DateTime? lastUpdatedAt);
        Task<IEnumerable<TradeCustomerProductStockEntity>> GetAllTradeSTockReportsByDateAsync(string userEmail, DateTime reportingDateTime);
    }
}
