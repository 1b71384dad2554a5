/*
 * Maps field force locations both ways between entity and DTO, and from a server response to
 * either. No member is configured, so only properties whose names match are copied.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class FieldForceLocationProfile : Profile
    {
        public FieldForceLocationProfile()
        {
            CreateMap<Entities.FieldForceLocationEntity, FieldForceLocationDto>();
            CreateMap<FieldForceLocationDto, Entities.FieldForceLocationEntity>();

            CreateMap<FieldForceLocationResponse, Entities.FieldForceLocationEntity>();
            CreateMap<FieldForceLocationResponse, FieldForceLocationDto>();
        }
    }
}
