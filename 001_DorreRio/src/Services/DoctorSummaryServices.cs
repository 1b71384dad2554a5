using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    /// <summary>
    /// Details behind one Doctor Summary row. Like the summary, they come from the synced call
    /// reports (AnalyticDoctorCallReport) of the field force in the selected month.
    /// </summary>
    public class DoctorSummaryServices
    {
        private readonly IDoctorCallReportRepository _doctorCallReportRepository;
        private readonly IMapper _mapper;

        public DoctorSummaryServices(IDoctorCallReportRepository doctorCallReportRepository, IMapper mapper)
        {
            _doctorCallReportRepository = doctorCallReportRepository;
            _mapper = mapper;
        }

        /// <summary>
        /// The doctor's reported product lines in the query's month, one group per report day in
        /// date order, so the group count matches the summary's TotalDays and the line count its
        /// TotalReportings. Empty on failure.
        /// </summary>
        public async Task<GroupableObservableCollection<DoctorSummaryDetailsDto>> GetDoctorSummaryDetails(DoctorSummaryDetailQuery doctorSummaryDetailQuery)
        {
            try
            {
                var details = await _doctorCallReportRepository.GetDoctorSummaryDetailAsync(doctorSummaryDetailQuery).ConfigureAwait(false);
                if (details == null)
                {
                    return new GroupableObservableCollection<DoctorSummaryDetailsDto>();
                }

                var groups = _mapper.Map<IEnumerable<DoctorSummaryDetailsDto>>(details)
                    .GroupBy(x => x.CreatedAt.Date)
                    .OrderBy(x => x.Key)
                    .Select(day => new GroupableCollection<DoctorSummaryDetailsDto>(
                        day.Key.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture),
                        day.Key.ToString("dd", CultureInfo.InvariantCulture),
                        day.ToList()))
                    .ToList();

                return new GroupableObservableCollection<DoctorSummaryDetailsDto>(groups);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new GroupableObservableCollection<DoctorSummaryDetailsDto>();
        }
    }
}
