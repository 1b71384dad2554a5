/*
 * Extends the generic repository for AnalyticCustomerCallReportInstituteEntity. It adds reads
 * keyed by field force email and a selected date, a listing of distinct dates for one email, and a
 * save for one entity. The reads return either entities or
 * AnalyticCustomerCallReportInstituteQueryResult rows.
 */
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.QueryResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface IAnalyticCustomerCallReportInstituteRepository : IGenericRepository<AnalyticCustomerCallReportInstituteEntity>
    {
        Task<IEnumerable<AnalyticCustomerCallReportInstituteEntity>> GetCustomerCallInstitueReport(string fieldForceEmailAddress, DateTime selectedDate);
        Task<IEnumerable<DateList>> GetCustomerCallReportInstituteDistinctDate(string fieldForceEmail);

        /// <summary>
        /// Returns bool?, so the result may be true, false or null, and callers must handle all
        /// three.
        /// </summary>
        Task<bool?> SaveCustomerCallInstituteReport(AnalyticCustomerCallReportInstituteEntity entity);

        Task<IEnumerable<AnalyticCustomerCallReportInstituteQueryResult>> GetAnalyticCustomerCallReporInstitutetAsync(
    string fieldForceEmailAddress, DateTime selectedDate);
    }
}
