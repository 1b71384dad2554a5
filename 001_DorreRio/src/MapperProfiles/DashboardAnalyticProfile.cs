/*
 * Maps dashboard analytics between entity and DTO both ways. DashboardAnalyticResponse maps
 * straight into either form, each by matching member names.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class DashboardAnalyticProfile : Profile
    {
        public DashboardAnalyticProfile()
        {
            CreateMap<DashboardAnalyticEntity, DashboardAnalyticDto>();
            CreateMap<DashboardAnalyticDto, DashboardAnalyticEntity>();
            CreateMap<DashboardAnalyticResponse, DashboardAnalyticEntity>();
            CreateMap<DashboardAnalyticResponse, DashboardAnalyticDto>();
        }
    }
}
