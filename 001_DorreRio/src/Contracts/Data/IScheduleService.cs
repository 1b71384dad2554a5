using DorreRio.Helpers;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.QueryResults.Doctor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    /// <summary>
    /// Contract for the planned doctor schedule and its grouped analytic views.
    /// </summary>
    public interface IScheduleService
    {
        /// <summary>
        /// Get generated schedule of doctors based on the invoke date.
        /// </summary>
        /// <param name="fieldForceEmailAddress">The email address of the field force</param>
        /// <param name="dateTime">The scheduled date of the request</param>
        /// <returns>Collection of generated doctor schedule</returns>
        Task<IEnumerable<AnalyticDoctorPlannedQueryResult>> GetAnalyticDoctorPlannedAsync(string fieldForceEmailAddress, System.DateTime dateTime);

        /// <summary>
        /// Get grouped of generated schedule of doctors based on the invoke date.
        /// </summary>
        /// <param name="analyticDoctors">The generated doctor schedule to group</param>
        /// <returns>Grouped collection of the generated doctor schedule</returns>
        Task<GroupableObservableCollection<AnalyticDoctorPlannedQueryResult>> GetGroupedDoctorPlannedStatusReportAsync(IEnumerable<AnalyticDoctorPlannedQueryResult> analyticDoctors);
        /// <summary>
        /// Returns the dates a planned schedule applies to, as described by the query object.
        /// </summary>
        Task<IEnumerable<AnalyticDoctorPlannedScheduleDateResult>> GetDoctorPlannedScheduleDateAsync(AnalyticDoctorPlannedScheduleDateQuery scheduleDateQuery);
    }
}
