/*
 * Maps doctor summaries and summary details between query results and DTOs in both directions.
 * Doctor call reports move between entity, DTO, response and SaveDoctorCallReportRequest. A save
 * request can be built from either the entity or the DTO, since both map to it.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class DoctorCallReportProfile : Profile
    {
        public DoctorCallReportProfile()
        {
            CreateMap<DoctorSummaryQueryResult, DoctorSummaryDto>();
            CreateMap<DoctorSummaryDto, DoctorSummaryQueryResult>();

            CreateMap<DoctorSummaryDetailQueryResult, DoctorSummaryDetailsDto>();
            CreateMap<DoctorSummaryDetailsDto, DoctorSummaryDetailQueryResult>();

            CreateMap<DoctorCallReportEntity, DoctorCallReportDto>();
            CreateMap<DoctorCallReportDto, DoctorCallReportEntity>();
            CreateMap<DoctorCallReportResponse, DoctorCallReportEntity>();
            CreateMap<DoctorCallReportResponse, DoctorCallReportDto>();
            CreateMap<DoctorCallReportEntity, SaveDoctorCallReportRequest>();
            CreateMap<DoctorCallReportDto, SaveDoctorCallReportRequest>();
            // DoctorCallReportOldEntity converts only forward into DoctorCallReportEntity. Target
            // members with no same-named counterpart are left at their defaults.
            CreateMap<DoctorCallReportOldEntity, DoctorCallReportEntity>();
        }
    }
}
