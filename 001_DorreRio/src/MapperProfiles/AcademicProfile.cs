/*
 * AutoMapper profile that maps the academic entity and its DTO both ways, plus one-way maps from
 * the academic response into each of them.
 */
using AutoMapper;

namespace DorreRio.MapperProfiles
{
    public class AcademicProfile : Profile
    {
        public AcademicProfile()
        {
            CreateMap<Entities.AcademicEntity, Models.Dtos.AcademicDto>();
            CreateMap<Models.Dtos.AcademicDto, Entities.AcademicEntity>();

            CreateMap<Models.Response.AcademicResponse, Entities.AcademicEntity>();
            CreateMap<Models.Response.AcademicResponse, Models.Dtos.AcademicDto>();

       }
    }
}
