using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    /// <summary>
    /// Analytic access to institute call reports: the dates that have reports, saving, and the
    /// reports for one date.
    /// </summary>
    public interface IAnalyticCustomerCallReportInstituteService
    {
        /// <summary>
        /// Distinct reporting dates for one field force email, used to pick a date before loading
        /// reports.
        /// </summary>
        Task<IEnumerable<DateList>> GetCustomerCallReportInstituteDistinctDate(string fieldForceEmailAddress);

        /// <summary>
        /// Save or update user sales report to server
        /// </summary>
        /// <param name="reportingDetail">The data to save report</param>
        Task<bool> SaveCustomerCallReportInstituteAsync(CustomerCallReportInstituteCreateDto reportingDetail);

        /// <summary>
        /// Reports for one field force email on the selected date.
        /// </summary>
        Task<IEnumerable<AnalyticCustomerCallReportInstituteDto>> GetAnalyticCustomerCallReportInstituteAsync(string fieldForceEmailAddress, DateTime selectedDate);
    }
}
