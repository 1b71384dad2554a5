/*
 * Extends the generic repository for AnalyticCustomerCallReportEntity. It adds reads keyed by
 * field force email and a selected date, a listing of distinct dates for one email, and a
 * single-entity save. The reads return entities or AnalyticCustomerCallReportQueryResult rows.
 */
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.QueryResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface IAnalyticCustomerCallReportRepository : IGenericRepository<AnalyticCustomerCallReportEntity>
    {
        Task<IEnumerable<AnalyticCustomerCallReportEntity>> GetCustomerCallReport(string fieldForceEmailAddress, DateTime selectedDate);
        Task<IEnumerable<DateList>> GetCustomerCallReportDistinctDate(string fieldForceEmail);

        /// <summary>
        /// The nullable bool result gives callers three outcomes to handle: true, false and null.
        /// </summary>
        Task<bool?> SaveCustomerCallReport(AnalyticCustomerCallReportEntity entity);

        Task<IEnumerable<AnalyticCustomerCallReportQueryResult>> GetAnalyticCustomerCallReportAsync(
    string fieldForceEmailAddress, DateTime selectedDate);
    }
}
