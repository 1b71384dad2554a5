/*
 * Reads and writes monthly visit schedules for one field-force user, keyed by email address,
 * through the database context held by the base repository. Most queries narrow rows to one
 * calendar month by matching strftime('%Y-%m', ScheduleDate) against a 'yyyy-MM' string, and
 * several join with ScheduleDoctor rows where IsDeleted = 0. The schedule listing also fills
 * display defaults and sets lock flags, using the app clock and session configuration resolved
 * from AppContainer. Most methods report exceptions to App Center Crashes and then return null,
 * false or nothing, but three let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using DorreRio.Models.QueryResults.Schedule;
using DorreRio.Extensions;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Enums;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos;
using Microsoft.AppCenter.Crashes;
using DorreRio.Models.QueryResults.Doctor;
using DorreRio.Services;
using DorreRio.Entities.Schedule.Temp;

namespace DorreRio.Repositories
{
    public class ScheduleRepository : GenericRepository<ScheduleEntity>, IScheduleRepository
    {
        public ScheduleRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        /// <summary>
        /// Sets approval state, approver level and approver id on the schedule rows matching one
        /// user, schedule number and month, and stamps both update columns with the local clock.
        /// The Formated* values are written into the SQL text as they are, so they must already be
        /// valid SQL literals; the email, schedule number and year-month are bound in that order to
        /// the ? markers. A null query throws ArgumentNullException before any database call, and
        /// database errors are not caught.
        /// </summary>
        public async Task ChangeApprovalStatusForSchedule(ScheduleApprovalStatusChangeQuery changeQuery)
        {
            if (changeQuery == null)
            {
                throw new ArgumentNullException(nameof(changeQuery));
            }

            await _databaseService.DbContext.ExecuteAsync("UPDATE ScheduleEntity "
                    + $"SET ApprovalState = {changeQuery.FormatedApprovedStage}, "
                    + $"ApprovedByLevelCode = {changeQuery.FormatedApprovedByLevelCode}, "
                    + $"ApprovedByGuid = {changeQuery.FormatedApprovedByGuid}, "
                    + $"UpdatedAt = '{DateTime.Now:yyyy-MM-dd HH:mm:ss}', "
                    + $"CalculatedUpdatedAt = '{DateTime.Now:yyyy-MM-dd HH:mm:ss}' "
                    + "WHERE FieldForceEmailAddress = ? "
                    + "AND ScheduleNo = ? "
                    + "AND strftime('%Y-%m', ScheduleDate) = ? ",
                    changeQuery.FieldForceEmailAddress, changeQuery.ScheduleNo, changeQuery.FormatedDateTimeYearMonth)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the user's schedule headers for the month of dateTime, sorted by date, each with
        /// morning and evening planned-doctor counts; returns null after reporting any error.
        /// </summary>
        public async Task<IEnumerable<ScheduleQueryResult>> GetByFieldForceEmailAddressAsync(string fieldForceEmailAddress, DateTime dateTime)
        {
            try
            {
                // Each LEFT JOIN subquery counts non-deleted ScheduleDoctor rows per ScheduleNo
                // for one shift, matching the shift by its name or by its number stored as integer
                // or text. Schedules with no doctors on a shift still appear, with no count from
                // that join. All three ? markers take the same email.
                var list = await _databaseService.DbContext.QueryAsync<ScheduleQueryResult>("SELECT s.*, msd.PlannedDoctors As MorningPlannedDoctors, esd.PlannedDoctors AS EveningPlannedDoctors "
                    + "FROM ScheduleEntity s "
                    + "LEFT JOIN (SELECT ScheduleNo, Count(DoctorCode) PlannedDoctors "
                        + "FROM ScheduleDoctor "
                        + "WHERE FieldForceEmailAddress = ? AND IsDeleted = 0 AND ScheduleDetailType IN ('Morning', 2, '2') "
                        + $"AND strftime('%Y-%m', ScheduleDate) = '{dateTime:yyyy-MM}' "
                        + "GROUP BY ScheduleNo ) msd ON msd.ScheduleNo = s.ScheduleNo "
                    + "LEFT JOIN (SELECT ScheduleNo, Count(DoctorCode) PlannedDoctors "
                        + "FROM ScheduleDoctor "
                        + "WHERE FieldForceEmailAddress =  ? AND IsDeleted = 0 AND ScheduleDetailType IN ('Evening', 3, '3') "
                        + $"AND strftime('%Y-%m', ScheduleDate) = '{dateTime:yyyy-MM}' "
                        + "GROUP BY ScheduleNo ) esd ON esd.ScheduleNo = s.ScheduleNo "
                    + "WHERE s.FieldForceEmailAddress = ? "
                    + $"AND strftime('%Y-%m', s.ScheduleDate) = '{dateTime:yyyy-MM}' "
                    + "ORDER BY s.ScheduleDate",
                    fieldForceEmailAddress, fieldForceEmailAddress, fieldForceEmailAddress)
                .ConfigureAwait(false);

                // The cutoff is midnight of the app's calculated today plus ScheduleLockedDays:
                // with 3 days, schedules dated today, tomorrow or the day after fall before it and
                // are locked, while one three days out is not.
                var currentTime = AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime();
                var scheduleLockedDays = AppContainer.Resolve<ISessionService>().Configuration.ScheduleLockedDays;
                var lockedDateTime = currentTime.Date.AddDays(scheduleLockedDays);

                list.ForEach(x =>
                {
                    // Each shift field goes through ReplaceStringIfNull with a display default
                    // ('--', 'IN' or 'As per Schedule'), the same set for morning and evening.
                    x.MorningContactPoint = x.MorningContactPoint.ReplaceStringIfNull("--");
                    x.MorningSeniorAccompaniedCode = x.MorningSeniorAccompaniedCode.ReplaceStringIfNull("IN");
                    x.MorningArea = x.MorningArea.ReplaceStringIfNull("--");
                    x.MorningVisitTime = x.MorningVisitTime.ReplaceStringIfNull("--");
                    x.MorningRemark = x.MorningRemark.ReplaceStringIfNull("As per Schedule");

                    x.EveningContactPoint = x.EveningContactPoint.ReplaceStringIfNull("--");
                    x.EveningSeniorAccompaniedCode = x.EveningSeniorAccompaniedCode.ReplaceStringIfNull("IN");
                    x.EveningArea = x.EveningArea.ReplaceStringIfNull("--");
                    x.EveningVisitTime = x.EveningVisitTime.ReplaceStringIfNull("--");
                    x.EveningRemark = x.EveningRemark.ReplaceStringIfNull("As per Schedule");

                    // Both shift flags get the same value, because locking depends only on the
                    // schedule date.
                    x.IsMorningLocked = x.IsEveningLocked = x.ScheduleDate < lockedDateTime;
                });

                return list;
            }
            catch (Exception ex)
            {
                // The error is reported and swallowed, so callers must handle a null result.
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task DeleteOldDataAsync(TimeSpan timeSpan, DateTime dateTime)
        {
            try
            {
                // The cutoff text uses the invariant culture. SQLite's date() yields only
                // 'yyyy-MM-dd', which sorts before the longer cutoff string that begins with it,
                // so rows dated on the cutoff day itself are also deleted.
                var monthYearDate = dateTime.Subtract(timeSpan).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                await _databaseService.DbContext.ExecuteAsync("DELETE FROM ScheduleEntity " + 
                                                              $"WHERE date(ScheduleDate, 'localtime') < '{monthYearDate}' ")
                                .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Saves through the base UpdateWithChildrenAsync and returns true, or false after
        /// reporting an error.
        /// </summary>
        public async Task<bool> UpdateSchedule(ScheduleEntity schedule)
        {
            try
            {
                await UpdateWithChildrenAsync(schedule).ConfigureAwait(false);

                return true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return false;
        }

        /// <summary>
        /// One row per month with schedules, shown as that month's first day at midnight
        /// ('yyyy-MM-01 00:00:00'), newest first. Grouping by '%m-%Y' still gives one group per
        /// calendar month.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetDistinctDates(string fieldForceEmailAddress)
        {
            try
            {
                return await _databaseService.DbContext.QueryAsync<DateList>(
                        "SELECT strftime('%Y-%m', ScheduleDate) || '-01 00:00:00' AS DateTime "
                        + "FROM ScheduleEntity "
                        + "WHERE FieldForceEmailAddress = ? "
                        + "GROUP BY strftime('%m-%Y', ScheduleDate) "
                        + "ORDER BY ScheduleDate DESC",
                        fieldForceEmailAddress)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        /// <summary>
        /// Keeps only rows whose CalculatedUpdatedAt is strictly later than time, so a row stamped
        /// exactly at time is left out.
        /// </summary>
        public async Task<IEnumerable<ScheduleEntity>> GetByDateTimeAsync(DateTime time)
        {
            try
            {
                return await GetWhereAsync(l => l.CalculatedUpdatedAt > time)
                    .ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task<IEnumerable<ScheduleDoctorQueryResult>> GetDoctorListByScheduleQuery(ScheduleQuery scheduleItemDetail)
        {
            try
            {
                var scheduleMonthYear = scheduleItemDetail.ScheduleDate.ToString("yyyy-MM", CultureInfo.InvariantCulture);

                // Although written as a LEFT JOIN, the WHERE conditions on d drop ScheduleDoctor
                // rows that have no matching doctor. The rows left are active DoctorCall doctors
                // whose UserEmail equals the schedule's user.
                var doctorCollection = await _databaseService.DbContext.QueryAsync<ScheduleDoctorQueryResult>(
                        "SELECT d.DoctorCode, d.DoctorName, d.Specialty, d.Class, d.LastVisitDate AS LastCalled, d.WorkingArea, " +
                        "sd.MorningLatitude, sd.MorningLongitude, sd.EveningLatitude, sd.EveningLongitude, sd.ScheduleDetailType, sd.ScheduleDoctorGuid, sd.ScheduleLogId " +
                        "FROM ScheduleDoctor sd LEFT JOIN doctors d " +
                        "ON sd.DoctorCode = d.doctorCode " +
                        "WHERE sd.ScheduleNo = ? " +
                        "AND sd.FieldForceEmailAddress = ? AND sd.IsDeleted = 0 " +
                        $"AND d.IsActive = 1 and d.ReportListView = {(int)ReportListView.DoctorCall} " +
                        "AND d.UserEmail = sd.FieldForceEmailAddress " +
                        $"AND strftime('%Y-%m', sd.ScheduleDate) = '{scheduleMonthYear}' " +
                        "ORDER BY DoctorName",
                        scheduleItemDetail.ScheduleNo, scheduleItemDetail.FieldForceEmailAddress)
                    .ConfigureAwait(true);

                return doctorCollection;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        /// <summary>
        /// Lists every active, non-exception doctor of the user with the number of non-deleted
        /// ScheduleDoctor rows for them in the month of dateTime. Doctors not planned that month
        /// still appear, with no count from the join. Errors are not caught.
        /// </summary>
        public async Task<IEnumerable<AnalyticDoctorPlannedQueryResult>> GetAnalyticDoctorPlannedAsync(string fieldForceEmailAddress, DateTime dateTime)
        {
            return await _databaseService.DbContext.QueryAsync<AnalyticDoctorPlannedQueryResult>("SELECT d.DoctorCode, d.DoctorName, d.Specialty, d.Class, d.LastVisitDate AS LastCalled, d.WorkingArea, " + 
                    "d.VisitCount AS NumberOfVisit, " + 
                    "sd.PlannedDoctorCount "
                    + "FROM doctors d " +
                    "LEFT JOIN (SELECT count(*) PlannedDoctorCount, DoctorCode FROM ScheduleDoctor " +
                    $"WHERE IsDeleted = 0 AND strftime('%Y-%m', ScheduleDate) = '{dateTime:yyyy-MM}' AND FieldForceEmailAddress = ? " +
                    "GROUP BY DoctorCode ) sd ON d.DoctorCode = sd.DoctorCode " 
                    + "WHERE d.UserEmail = ? AND d.IsActive = 1 AND d.IsException = 0 ",
                    fieldForceEmailAddress, fieldForceEmailAddress).ConfigureAwait(true);
        }

        public async Task<IEnumerable<DateList>> GetAnalyticDoctorPlannedDistinctDates(string fieldForceEmail)
        {
            try
            {
                // Lists months with ScheduleDoctor rows as first-of-month text, newest first, each
                // with its number of distinct doctor codes.
                var dateLists = await _databaseService.DbContext.QueryAsync<DateList>(
                        "SELECT strftime('%Y-%m', ScheduleDate) || '-01 00:00:00' AS DateTime, count(Distinct DoctorCode) AS Count "
                        + "FROM ScheduleDoctor "
                        + "WHERE FieldForceEmailAddress = ? "
                        + "GROUP BY strftime('%m-%Y', ScheduleDate) "
                        + "ORDER BY ScheduleDate DESC",
                        fieldForceEmail)
                    .ConfigureAwait(true);

                // Every entry is tagged as a Month entry.
                dateLists.ForEach(x => x.DateListType = DateListType.Month);

                return dateLists;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        /// <summary>
        /// Returns one doctor's non-deleted planned dates for the user within the month of
        /// SelectedDateTime, oldest first; errors are not caught.
        /// </summary>
        public async Task<IEnumerable<AnalyticDoctorPlannedScheduleDateResult>> GetDoctorPlannedScheduleDateAsync(AnalyticDoctorPlannedScheduleDateQuery scheduleDateQuery)
        {
            return await _databaseService.DbContext.QueryAsync<AnalyticDoctorPlannedScheduleDateResult>("SELECT sd.ScheduleDate "
                + "FROM ScheduleDoctor sd "
                + "WHERE sd.DoctorCode = ? AND sd.IsDeleted = 0 AND sd.FieldForceEmailAddress = ? "
                + $"AND strftime('%Y-%m', sd.ScheduleDate) = '{scheduleDateQuery.SelectedDateTime:yyyy-MM}' "
                + "ORDER BY sd.ScheduleDate ",
                scheduleDateQuery.DoctorCode, scheduleDateQuery.FieldForceEmailAddress)
            .ConfigureAwait(false);
        }
    }
}
