/*
 * Maps login logs in each direction between entity, DTO and request, covering all six pairs.
 * Same-named properties are copied and no members are overridden.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;

namespace DorreRio.MapperProfiles
{
    public class LoginLogProfile : Profile
    {
        public LoginLogProfile()
        {
           CreateMap<LoginLogEntity, LoginLogRequest>();
            CreateMap<LoginLogEntity, LoginLogDto>();
            CreateMap<LoginLogDto, LoginLogEntity>();
            CreateMap<LoginLogDto, LoginLogRequest>();
            CreateMap<LoginLogRequest, LoginLogEntity>();
            CreateMap<LoginLogRequest, LoginLogDto>();
        }
       
    }
}
