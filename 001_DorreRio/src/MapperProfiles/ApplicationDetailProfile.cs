/*
 * AutoMapper profile that links the application detail entity, DTO and request in every direction,
 * so any of the three can be mapped into either of the other two by AutoMapper's default
 * member-name matching.
 */
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using AutoMapper;

namespace DorreRio.MapperProfiles
{
    public class ApplicationDetailProfile : Profile
    {

        public ApplicationDetailProfile()
        {
            CreateMap<ApplicationDetailEntity, ApplicationDetailRequest>();
            CreateMap<ApplicationDetailEntity, ApplicationDetailDto>();

            CreateMap<ApplicationDetailDto, ApplicationDetailEntity>();
            CreateMap<ApplicationDetailDto, ApplicationDetailRequest>();

            CreateMap<ApplicationDetailRequest, ApplicationDetailEntity>();
            CreateMap<ApplicationDetailRequest, ApplicationDetailDto>();

        }
    }
}
