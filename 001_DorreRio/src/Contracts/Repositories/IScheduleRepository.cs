/*
 * Extends the generic repository for ScheduleEntity with reads keyed by field force email and a
 * DateTime, and distinct-date listings returned as DateList. It adds an approval status change, an
 * update that returns bool, removal of old data, and analytic doctor planned queries. Those
 * queries return either result rows or schedule-date results.
 */
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.QueryResults.Doctor;
using DorreRio.Models.QueryResults.Schedule;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IScheduleRepository : IGenericRepository<ScheduleEntity>
    {
        Task ChangeApprovalStatusForSchedule(ScheduleApprovalStatusChangeQuery changeRequest);
        Task<IEnumerable<ScheduleQueryResult>> GetByFieldForceEmailAddressAsync(string fieldForceEmailAddress, DateTime dateTime);
        /// <summary>
        /// Takes both a TimeSpan and a DateTime, and returns a plain Task with no count of removed
        /// rows.
        /// </summary>
        Task DeleteOldDataAsync(TimeSpan timeSpan, DateTime dateTime);
        Task<bool> UpdateSchedule(ScheduleEntity schedule);
        Task<IEnumerable<DateList>> GetDistinctDates(string fieldForceEmailAddress);
        Task<IEnumerable<ScheduleEntity>> GetByDateTimeAsync(DateTime time);
        Task<IEnumerable<ScheduleDoctorQueryResult>> GetDoctorListByScheduleQuery(ScheduleQuery scheduleQuery);
        Task<IEnumerable<AnalyticDoctorPlannedQueryResult>> GetAnalyticDoctorPlannedAsync(string fieldForceEmailAddress, DateTime dateTime);

        /// <summary>
        /// Takes only the email, with no date, and returns DateList items as GetDistinctDates does.
        /// </summary>
        Task<IEnumerable<DateList>> GetAnalyticDoctorPlannedDistinctDates(string fieldForceEmail);

        Task<IEnumerable<AnalyticDoctorPlannedScheduleDateResult>> GetDoctorPlannedScheduleDateAsync(
    AnalyticDoctorPlannedScheduleDateQuery scheduleDateQuery);
    }
}
