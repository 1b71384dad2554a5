using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    /// <summary>
    /// Analytic access to customer call reports, parallel to the institute variant but using its
    /// own DTOs.
    /// </summary>
    public interface IAnalyticCustomerCallReportService
    {
        /// <summary>
        /// Distinct reporting dates for one field force email.
        /// </summary>
        Task<IEnumerable<DateList>> GetCustomerCallReportDistinctDate(string fieldForceEmailAddress);

        /// <summary>
        /// Save or update user sales report to server
        /// </summary>
        /// <param name="reportingDetail">The data to save report</param>
        Task<bool> SaveCustomerCallReportAsync(CustomerCallReportCreateDto reportingDetail);

        /// <summary>
        /// Customer call reports for one field force email on the selected date.
        /// </summary>
        Task<IEnumerable<AnalyticCustomerCallReportDto>> GetAnalyticCustomerCallReportAsync(string fieldForceEmailAddress, DateTime selectedDate);
    }
}
