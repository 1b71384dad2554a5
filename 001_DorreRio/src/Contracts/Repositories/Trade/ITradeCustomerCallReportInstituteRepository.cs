/*
 * Extends the generic repository for TradeCustomerCallReportInstituteEntity with a single-entity
 * save that returns bool. It adds two reads: one by an optional last-updated time, and one by
 * email and a call report date.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCustomerCallReportInstituteRepository : IGenericRepository<TradeCustomerCallReportInstituteEntity>
    {
        Task<bool> SaveTradeCustomerCallReportInstitute(TradeCustomerCallReportInstituteEntity entity);

        /// <summary>
        /// lastUpdatedAt is nullable, unlike the by-date read below, which requires an email and a
        /// non-null DateTime.
        /// </summary>
        Task<IEnumerable<TradeCustomerCallReportInstituteEntity>> GetAllTradeCustomerCallReportInstituteAsync(
            DateTime? lastUpdatedAt);

        Task<IEnumerable<TradeCustomerCallReportInstituteEntity>> GetAllTradeCustomerCallReportInstituteByDateAsync(
    string email, DateTime callReportDateTime);
    }
}
