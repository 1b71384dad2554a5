/*
 * Registers two AutoMapper maps for doctor call report analytics. Query results become DTOs, and
 * response objects become entities, both by matching member names.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.QueryResults;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles.Analytics
{
    public class AnalyticDoctorCallReportProfile : Profile
    {
        public AnalyticDoctorCallReportProfile()
        {
            CreateMap<AnalyticDoctorCallReportQueryResult, AnalyticDoctorCallReportDto>();

            CreateMap<AnalyticDoctorCallReportResponse, AnalyticDoctorCallReportEntity>();
        }
    }
}
