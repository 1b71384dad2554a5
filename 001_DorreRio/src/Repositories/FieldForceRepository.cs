/*
 * Reads field force members and builds a per-member attendance summary for one day.
 * GetFieldForceAttendanceAsync runs a raw SQL left join of the field force table with the analytic
 * doctor call reports for the date. GetFieldForceAttendanceDto then groups the rows by email and
 * splits them into morning or evening at a 15:00 cutoff. The two lower helpers raise planned or
 * unplanned counters under in-range or out-of-range. The remaining queries return active members
 * for an app user, or active members whose level code differs from the one given.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class FieldForceRepository : GenericRepository<FieldForceEntity>, IFieldForceRepository
    {
        public FieldForceRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<IEnumerable<FieldForceAttendanceDto>> GetFieldForceAttendanceAsync(int appUserId, DateTime dt)
        {
            var date = dt;

            // The date test sits in the join condition, not in WHERE, so a member with no reports
            // that day still yields one row with empty report columns. The date is written as
            // yyyy-MM-dd and compared with DATE(CreatedAt). Grouping by email and doctor code
            // leaves one row per member per doctor, and SQLite takes the remaining columns from
            // one row of each group.
            var sql = "SELECT ff.FieldForceName, ff.EmailAddress FieldForceEmail, ff.LevelCode FieldForceLevelCode, ff.FieldForceCode," +
                       "DoctorCode, MorningReportDistance, EveningReportDistance, ReportType, dcr.CreatedAt FROM FieldForce ff LEFT JOIN AnalyticDoctorCallReport dcr " +
                      $"ON dcr.UserEmailAddress = ff.EmailAddress " +
                      $"AND DATE(dcr.{nameof(DoctorCallReportEntity.CreatedAt)}) = '{date:yyyy-MM-dd}' " +
                      $"WHERE ff.{nameof(FieldForceEntity.AppUserId)} = '{appUserId}' " +
                       "GROUP BY ff.EmailAddress, dcr.DoctorCode ";

            var reports = await _databaseService.DbContext.QueryAsync<GetFieldForceAttendanceQueryResult>(sql);

            // The flat rows are folded into one DTO per field force email.
            return GetFieldForceAttendanceDto(reports);
        }

        public async Task<IEnumerable<FieldForceEntity>> GetActiveFieldForceAsync(int appUserId)
        {
            // Only active members of the given app user are returned.
            return await GetWhereAsync(x => x.IsActive && x.AppUserId == appUserId);
        }

        public async Task<IEnumerable<FieldForceEntity>> GetDownLineFieldForceAsync(string levelCode)
        {
            // Returns active members at every level except levelCode, with no app user filter.
            return await GetWhereAsync(x => x.IsActive == true && x.LevelCode != levelCode);
        }

        #region Helpers

        private IEnumerable<FieldForceAttendanceDto> GetFieldForceAttendanceDto(IEnumerable<GetFieldForceAttendanceQueryResult> reports)
        {
            // ToList runs the grouping once here, so it is not evaluated again each time the
            // result is enumerated.
            return reports.GroupBy(x => x.FieldForceEmail)
                        .Select(fieldforces =>
                        {
                            var dto = new FieldForceAttendanceDto();

                            foreach (var report in fieldforces)
                            {
                                // The identity fields are copied from the first row that sets
                                // them. If the name is empty in the data, they are copied again on
                                // every row.
                                if (string.IsNullOrEmpty(dto.FieldForceName))
                                {
                                    dto.FieldForceCode = report.FieldForceCode;
                                    dto.FieldForceName = report.FieldForceName;
                                    dto.FieldForceLevelCode = report.FieldForceLevelCode;
                                }

                                // Reports before 15:00 count as morning and the rest as evening,
                                // so 14:59 is morning and 15:00 is evening. The same cutoff picks
                                // the distance column in GetAttendanceDto.
                                if (report.CreatedAt.TimeOfDay < new TimeSpan(15, 0, 0))
                                {
                                    dto.Morning = GetAttendanceDto(report, dto.Morning);
                                }
                                else
                                {
                                    dto.Evening = GetAttendanceDto(report, dto.Evening);
                                }
                            }

                            return dto;
                        }).ToList();
        }

        /// <summary>
        /// Sorts a report into in-range or out-of-range counts using its morning report distance
        /// for morning reports and its evening report distance for evening reports. A distance
        /// under 100 is in range, so 99 is in and 100 is out.
        /// </summary>
        private FieldForceAttendanceDetailDto GetAttendanceDto(GetFieldForceAttendanceQueryResult report, FieldForceAttendanceDetailDto detailDto)
        {
            var distance = report.CreatedAt.TimeOfDay < new TimeSpan(15, 0, 0)
                ? report.MorningReportDistance
                : report.EveningReportDistance;

            if (distance < 100)
            {
                detailDto.InRange = GetAttendanceRangeDto(report, detailDto.InRange);
            }
            else
            {
                detailDto.OutRange = GetAttendanceRangeDto(report, detailDto.OutRange);
            }

            return detailDto;
        }

        private FieldForceAttendanceRangeDto GetAttendanceRangeDto(GetFieldForceAttendanceQueryResult report,
            FieldForceAttendanceRangeDto rangeDto)
        {
            // Morning and Evening report types both count as planned and Unplanned counts as
            // unplanned. Any other type leaves both counters unchanged. The DTO is returned so the
            // caller can store it back.
            if (report.ReportType == DoctorReportType.Morning || report.ReportType == DoctorReportType.Evening)
            {
                rangeDto.Planned++;
            }
            else if (report.ReportType == DoctorReportType.Unplanned)
            {
                rangeDto.UnPlanned++;
            }

            return rangeDto;
        }

        #endregion Helpers
    }
}
