/*
 * Declares doctor call report storage and its reporting queries: summaries driven by one query
 * object, distinct-date lists, reads of report entities by day and email, analytic views, and
 * deletion by date or by GUID list.
 */
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorCallReportRepository : IGenericRepository<DoctorCallReportEntity>
    {
        /// <summary>
        /// The summary and the summary detail take the same DoctorSummaryDetailQuery but return
        /// different result rows.
        /// </summary>
        Task<IEnumerable<DoctorSummaryQueryResult>> GetDoctorSummary(DoctorSummaryDetailQuery doctorSummaryItemDetail);

        Task<IEnumerable<DateList>> GetDoctorSummaryDistinctDate();

        Task<IEnumerable<DateList>> GetReportedDoctorDistinctDates(string fieldForceEmail);

        Task<IEnumerable<DateList>> GetReportedDoctorDistinctDatesForAttendance();

        Task<IEnumerable<DoctorSummaryDetailQueryResult>> GetDoctorSummaryDetailAsync(DoctorSummaryDetailQuery doctorSummaryItemDetail);

        Task<IEnumerable<DoctorCallReportEntity>> GetProductsAsync(string email, string doctorCode, string productCode);

        /// <summary>
        /// Returns the products for one report, keyed by the report GUID and the field force email.
        /// </summary>
        Task<IEnumerable<AnalyticDoctorCallReportProductQueryResult>> GetReportingProductsAsync(Guid doctorCallReportGuid, string email);

        Task<IEnumerable<AnalyticDoctorCallReportQueryResult>> GetReportingDoctorsAsync(DateTime time, string email);

        Task<IEnumerable<DoctorCallReportEntity>> GetReportedDoctorByDateAsync(DateTime time, string emailAddress);

        Task<IEnumerable<DoctorCallReportEntity>> GetCallReportForDayAsync(DateTime dateTime, string emailAddress);

        Task<IEnumerable<DoctorCallReportEntity>> GetByFieldForceEmailAndDateTime(string fieldForceEmail, DateTime dateTime);

        Task DeleteByDateAsync(DateTime dateTime);

        /// <summary>
        /// A bool check that pairs with GetAnalyticDoctorCallReportAsync, which reads the analytic
        /// report entities for the same kind of date argument.
        /// </summary>
        Task<bool> HasAnalyticDoctorCallReportAsync(DateTime dateTime);

        Task<IEnumerable<AnalyticDoctorCallReportEntity>> GetAnalyticDoctorCallReportAsync(DateTime dateTime);

        /// <summary>
        /// Deletes in a batch by report GUIDs and returns a bool.
        /// </summary>
        Task<bool> DeleteDoctorCallReportAsync(IEnumerable<Guid> doctorCallReportGuids);
    }
}
