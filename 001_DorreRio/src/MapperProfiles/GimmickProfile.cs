/*
 * Maps gimmicks both ways between entity and DTO, and from a server response to either, by
 * matching property names.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class GimmickProfile : Profile
    {
        public GimmickProfile()
        {
            CreateMap<Entities.GimmickEntity, GimmickDto>();
            CreateMap<GimmickDto, Entities.GimmickEntity>();

            CreateMap<GimmickResponse, Entities.GimmickEntity>();
            CreateMap<GimmickResponse, GimmickDto>();
        }
    }
}
