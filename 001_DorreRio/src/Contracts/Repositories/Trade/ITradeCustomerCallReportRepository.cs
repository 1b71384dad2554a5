/*
 * Extends the generic repository for TradeCustomerCallReportEntity with a single-entity save that
 * returns bool. It adds a read by an optional last-updated time and a read by email and call
 * report date.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCustomerCallReportRepository : IGenericRepository<TradeCustomerCallReportEntity>
    {
        Task<bool> SaveTradeCustomerCallReport(TradeCustomerCallReportEntity entity);

        /// <summary>
        /// Accepts null for lastUpdatedAt, because the parameter is a nullable DateTime.
        /// </summary>
        Task<IEnumerable<TradeCustomerCallReportEntity>> GetAllTradeCustomerCallReportAsync(DateTime? lastUpdatedAt);

        Task<IEnumerable<TradeCustomerCallReportEntity>> GetAllTradeCustomerCallReportByDateAsync(string email, DateTime callReportDateTime);
    }
}
