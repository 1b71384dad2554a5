/*
 * Fetches a field-force user's planned-doctor analytics and groups them by plan status for
 * display. It reads and fetches through IScheduleRepository.
 * GetGroupedDoctorPlannedStatusReportAsync does no I/O: it sorts an already-fetched sequence into
 * four groups and wraps the result in a completed Task.
 */
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Contracts.Data;
using DorreRio.Models.QueryResults.Doctor;
using LanriZa.HttpClient;
using System;
using System.Collections.Generic;
using DorreRio.Helpers;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System.Threading.Tasks;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.QueryResults.Schedule;
using DorreRio.Models.Queries.Schedule;

namespace DorreRio.Services.Data
{
    public class ScheduleService : IScheduleService
    {
        private readonly IScheduleRepository _scheduleRepository;
        public ScheduleService(IScheduleRepository scheduleRepository)
        {
            _scheduleRepository = scheduleRepository;
        }
        public async Task<IEnumerable<AnalyticDoctorPlannedQueryResult>> GetAnalyticDoctorPlannedAsync(string fieldForceEmailAddress, DateTime dateTime)
        {
            // ConfigureAwait(true) resumes on the captured context. The scheduled-date method
            // below uses false and does not.
            return await _scheduleRepository.GetAnalyticDoctorPlannedAsync(fieldForceEmailAddress, dateTime).ConfigureAwait(true);
        }

        /// <summary>
        /// Builds four buckets in a fixed order: "Planned", "Over Planned", "Under Planned" and
        /// "Unplanned". Each input item lands in at most one bucket, and an empty bucket is still
        /// added as a group.
        /// </summary>
        public Task<GroupableObservableCollection<AnalyticDoctorPlannedQueryResult>> GetGroupedDoctorPlannedStatusReportAsync(IEnumerable<AnalyticDoctorPlannedQueryResult> analyticDoctors)
        {

            List<AnalyticDoctorPlannedQueryResult> planned = new List<AnalyticDoctorPlannedQueryResult>();
            List<AnalyticDoctorPlannedQueryResult> overPlanned = new List<AnalyticDoctorPlannedQueryResult>();
            List<AnalyticDoctorPlannedQueryResult> underPlanned = new List<AnalyticDoctorPlannedQueryResult>();
            List<AnalyticDoctorPlannedQueryResult> unplanned = new List<AnalyticDoctorPlannedQueryResult>();

            foreach (var item in analyticDoctors)
            {
                // The first match wins, and the zero check comes first. With PlannedDoctorCount 0
                // and NumberOfVisit 0, the item goes to unplanned, not planned. With planned 5 and
                // visits 3, it goes to the list placed under "Over Planned". With planned 5 and
                // visits 7, it goes to the list placed under "Under Planned".
                if (item.PlannedDoctorCount == 0)
                    unplanned.Add(item);
                else if (item.NumberOfVisit == item.PlannedDoctorCount)
                    planned.Add(item);
                else if (item.NumberOfVisit < item.PlannedDoctorCount)
                    overPlanned.Add(item);
                else if (item.NumberOfVisit > item.PlannedDoctorCount)
                    underPlanned.Add(item);

            }

            // Each group is given a display title, a short code and its item list.
            var grouped = new GroupableObservableCollection<AnalyticDoctorPlannedQueryResult>()
            {
                new GroupableCollection<AnalyticDoctorPlannedQueryResult>("Planned", "P", planned),
                new GroupableCollection<AnalyticDoctorPlannedQueryResult>("Over Planned", "OP",overPlanned),
                new GroupableCollection<AnalyticDoctorPlannedQueryResult>("Under Planned", "UP",underPlanned),
                new GroupableCollection<AnalyticDoctorPlannedQueryResult>("Unplanned", "UP",unplanned),
            };

            return Task.FromResult(grouped);
        }

        public async Task<IEnumerable<AnalyticDoctorPlannedScheduleDateResult>> GetDoctorPlannedScheduleDateAsync(AnalyticDoctorPlannedScheduleDateQuery scheduleDateQuery)
        {
            // Passes straight through to the repository. ConfigureAwait(false) does not resume on
            // the captured context.
            return await _scheduleRepository.GetDoctorPlannedScheduleDateAsync(scheduleDateQuery).ConfigureAwait(false);
        }
    }
}
