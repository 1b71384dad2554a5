/*
 * Manages ScheduleDoctor rows, the doctors placed on a field force user's schedules, in local
 * SQLite through the generic repository base. Removal is two-stage: soft deletes set IsDeleted = 1
 * (SoftDeleteAsync also restamps CreatedAt), GetByDate picks up rows whose CreatedAt is after a
 * given time, and RemoveDeletedItemAsync purges every flagged row; the guid deletes bypass the
 * flag. ReplaceForScheduleAsync routes incoming entries to soft delete or add-or-replace by their
 * detail type, and GetByEmailAddressAsync builds the doctor list for one schedule and month.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Constants;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities.Schedule;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;
using DorreRio.Models.Queries.Schedule;
using SQLite;
using DorreRio.Models.QueryResults.Schedule;
using DorreRio.Services;
using Xamarin.Forms.Internals;

#endregion

namespace DorreRio.Repositories
{
    public class ScheduleDoctorRepository : GenericRepository<ScheduleDoctorEntity>, IScheduleDoctorRepository
    {
        /// <summary>
        /// Batch size for DeleteByGuidAsync: each delete call receives at most this many guids.
        /// </summary>
        private const int MaxRecordsToDelete = 100;

        public ScheduleDoctorRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<int> DeleteAsync(ScheduleDoctorEntity entity)
        {
            return await DeleteAsync(new List<ScheduleDoctorEntity> { entity });
        }

        public async Task<int> DeleteAsync(IEnumerable<ScheduleDoctorEntity> entities)
        {
            // Null or empty input returns 0 without touching the database; otherwise the
            // affected-row count is returned.
            if (entities == null || !entities.Any())
            {
                return 0;
            }

            // Builds a quoted list such as 'g1','g2' for a single IN clause; unlike
            // DeleteByGuidAsync, the list is not split into batches.
            var guids = string.Join(",", entities.Select(sd => $"'{sd.ScheduleDoctorGuid}'"));
            return await _databaseService.DbContext
                                         .ExecuteAsync($"DELETE FROM ScheduleDoctor WHERE ScheduleDoctorGuid IN ({guids})")
                                        .ConfigureAwait(true);
        }

        public async Task<int> SoftDeleteAsync(ScheduleDoctorEntity entity, int scheduleNo)
        {
            return await SoftDeleteAsync(new List<ScheduleDoctorEntity> { entity }, scheduleNo).ConfigureAwait(true);
        }

        public async Task<int> SoftDeleteAsync(IEnumerable<ScheduleDoctorEntity> entities, int scheduleNo)
        {
            if (entities == null || !entities.Any())
            {
                return 0;
            }

            // The time comes from the app's time service, resolved at call time, not from
            // DateTime.Now.
            var currentTime = AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime();


            // Rows are matched by DoctorCode and schedule number, not by guid; single quotes are
            // doubled, and a null code becomes ''.
            var doctorCodes = string.Join(",", entities.Select(sd => $"'{sd.DoctorCode?.Replace("'", "''")}'"));
            // Restamping CreatedAt makes these deletions visible to GetByDate for any earlier
            // time.
            var updateQuery = $"Update ScheduleDoctor SET IsDeleted = 1, " +
                              $"CreatedAt = '{currentTime:yyyy-MM-dd HH:mm:ss}'" +
                              $"WHERE DoctorCode IN ({doctorCodes}) "
                              + $"AND ScheduleNo = {scheduleNo}";


            return await _databaseService.DbContext.ExecuteAsync(updateQuery).ConfigureAwait(true);
        }

        public async Task<bool> DeleteByGuidAsync(Guid guid)
        {
            var guids = new List<Guid> { guid };
            return await DeleteByGuidAsync(guids);
        }

        public async Task<bool> DeleteByGuidAsync(IEnumerable<Guid> guids)
        {
            if (guids == null || !guids.Any())
            {
                return false;
            }

            var deletedRecord = 0;
            // Example: 250 guids give i = 0, 100, 200 and batches of 100, 100 and 50; Count()
            // re-enumerates guids on each pass.
            for (int i = 0; i < guids.Count(); i += MaxRecordsToDelete)
            {
                var currentItems = guids.Skip(i).Take(MaxRecordsToDelete).ToList();
                var result = await TableQuery().DeleteAsync(d => currentItems.Contains(d.ScheduleDoctorGuid)).ConfigureAwait(true);

                deletedRecord += result;
            }

            // True when at least one row was deleted, false for empty input or no matches.
            return deletedRecord > 0;
        }

        public async Task ReplaceForScheduleAsync(IEnumerable<ScheduleDoctorEntity> scheduleDoctorEntities)
        {
            if (scheduleDoctorEntities == null || !scheduleDoctorEntities.Any())
                return;

            // Entries with a detail type are added or replaced; Unset entries are soft-deleted.
            var toAddOrUpdateEntities =
                scheduleDoctorEntities.Where(d => d.ScheduleDetailType != ScheduleDetailType.Unset);


            var toDeleteEntities =
                scheduleDoctorEntities.Where(d => d.ScheduleDetailType == ScheduleDetailType.Unset);

            // The first entry's schedule number is used for all soft deletions; a null number
            // becomes 0.
            await SoftDeleteAsync(toDeleteEntities, scheduleDoctorEntities.First().ScheduleNo.GetValueOrDefault()).ConfigureAwait(true);
            await AddOrReplace(toAddOrUpdateEntities).ConfigureAwait(true);
        }

        /// <summary>
        /// Soft-deletes every row for that user and schedule number using bound parameters;
        /// CreatedAt is left unchanged, unlike in SoftDeleteAsync.
        /// </summary>
        public Task DeleteByFieldForceEmailAndScheduleNo(string fieldForceEmailAddress, string scheduleNo)
        {
            // The returned task completes when the database write does, and carries any failure.
            return _databaseService.DbContext.ExecuteAsync
                ("Update ScheduleDoctor SET IsDeleted = 1 WHERE FieldForceEmailAddress = ? " +
                 "AND ScheduleNo = ?", fieldForceEmailAddress, scheduleNo);
        }

        public async Task<IEnumerable<ScheduleDoctorEntity>> GetByDate(DateTime dateTime)
        {
            // Returns rows whose CreatedAt is strictly after dateTime, soft-deleted rows included.
            return await _databaseService.DbContext.QueryAsync<ScheduleDoctorEntity>("SELECT * FROM ScheduleDoctor " +
                                                                                     $"WHERE CreatedAt > '" +
                                                                                     $"{dateTime:yyyy-MM-dd HH:mm:ss}'").ConfigureAwait(true);
        }
        /// <summary>
        /// Purges flagged rows of all users and schedules.
        /// </summary>
        public Task RemoveDeletedItemAsync()
        {
            // Callers can rely on the rows being gone when the returned task ends.
            return _databaseService.DbContext.ExecuteAsync($"DELETE FROM ScheduleDoctor WHERE IsDeleted = 1");
        }

        /// <summary>
        /// Gets the active doctors of the field force user with their entries for the selected schedule,
        /// leaving out doctors already scheduled in that month as often as their visit count.
        /// </summary>
        public async Task<IEnumerable<ScheduleDoctorQueryResult>> GetByEmailAddressAsync(ScheduleDoctorSelectionQuery query)
        {
            // Both queries compare against this invariant 'yyyy-MM' text, e.g. '2024-05'.
            var yearMonth = query.ScheduleDate.ToString("yyyy-MM", CultureInfo.InvariantCulture);
            // Counts each doctor's non-deleted entries in the month across all schedule numbers
            // and keeps those at or above VisitCount; with VisitCount 2, a doctor listed twice in
            // May is returned here and hidden below.
            var queryForUnlistedDoctors = $@"select  DoctorCode  from ( SELECT c.DoctorCode ,count(*)  ,a.VisitCount from ScheduleDoctor c ,doctors a WHERE   strftime('%Y-%m', c.ScheduleDate) = '{yearMonth}' and  a.UserEmail = c.FieldForceEmailAddress AND  a.UserEmail = ?  AND c.IsDeleted = 0 and a.IsActive = 1 and a.DoctorCode	= c.DoctorCode group BY c.DoctorCode,a.VisitCount HAVING COUNT(*) >= a.VisitCount ORDER BY 1 ) ";
            var unlistedDoctors = await _databaseService.DbContext.QueryAsync<ScheduleUnListedDoctorResult>(queryForUnlistedDoctors, query.FieldForceEmail).ConfigureAwait(true);
            // When no doctor reaches its count, this yields '', so NOT IN excludes only an empty
            // code.
            string doctorCodes = "'" + string.Join("','", unlistedDoctors.Select(x => x.DoctorCode?.Replace("'", "''"))) + "'";
            // The LEFT JOIN keeps active doctor-call doctors that have no entry in this schedule,
            // with their ScheduleDoctor columns null; the join conditions, not WHERE, restrict
            // entries to this schedule number and month.
            var commandSql =
                " select * from ( SELECT sd.ScheduleDoctorGuid, sd.ScheduleLogId, d.DoctorCode, d.DoctorName, d.Specialty, d.Class,d.LastVisitDate AS LastCalled, d.WorkingArea, sd.MorningLatitude, sd.MorningLongitude,sd.EveningLatitude, sd.EveningLongitude, sd.ScheduleDetailType FROM doctors d " +
                "LEFT JOIN ScheduleDoctor sd ON sd.DoctorCode = d.doctorCode AND d.UserEmail = sd.FieldForceEmailAddress AND sd.IsDeleted = 0 " +
                $"AND sd.ScheduleNo = {query.ScheduleNo} " +
                $"AND strftime('%Y-%m', sd.ScheduleDate) = '{yearMonth}' " +
                "WHERE d.UserEmail = ? " +
              $"AND d.IsActive = 1 and d.ReportListView = {(int)ReportListView.DoctorCall} ) x where  DoctorCode not in ("+doctorCodes+") ";

            return await _databaseService.DbContext.QueryAsync<ScheduleDoctorQueryResult>(commandSql, query.FieldForceEmail).ConfigureAwait(true);
        }
        public async Task RearrangeDoctorAsync(ScheduleDoctorRearrangeQuery scheduleDoctorRearrangeQuery)
        {
            if (scheduleDoctorRearrangeQuery == null || !scheduleDoctorRearrangeQuery.ScheduleChanges.Any())
                return;

            foreach (var scheduleChangeDto in scheduleDoctorRearrangeQuery.ScheduleChanges)
            {
                // Each change is applied on its own: all rows sharing its log id are loaded, moved
                // to the new schedule number and date, and stamped with device time before being
                // written back.
                var toReArrange = await GetWhereAsync(x => x.ScheduleLogId == scheduleChangeDto.LogId).ConfigureAwait(false);

                if (toReArrange == null || !toReArrange.Any())
                    continue;
                toReArrange.ForEach(x =>
                {
                    x.ScheduleNo = scheduleChangeDto.ScheduleNo;
                    x.ScheduleDate = scheduleChangeDto.ScheduleDate;
                    x.CreatedAt = DateTime.Now;
                });

                await UpdateAsync(toReArrange).ConfigureAwait(false);
            }
        }
    }
}
