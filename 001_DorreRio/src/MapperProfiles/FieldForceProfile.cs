/*
 * Maps field force records both ways between entity and DTO, and from a server response to either,
 * by matching property names.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class FieldForceProfile : Profile
    {
        public FieldForceProfile()
        {
            CreateMap<Entities.FieldForceEntity, FieldForceDto>();
            CreateMap<FieldForceDto, Entities.FieldForceEntity>();

            CreateMap<FieldForceResponse, Entities.FieldForceEntity>();
            CreateMap<FieldForceResponse, FieldForceDto>();
        }
    }
}
