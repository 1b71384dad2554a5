/*
 * Registers AutoMapper maps that carry senior-accompanied data from server responses into entities
 * and DTOs, and between entities and DTOs in both directions, matching members by name.
 */
using AutoMapper;
using AutoMapper.Internal;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class SeniorAccompaniedProfile : Profile
    {
        public SeniorAccompaniedProfile()
        {
            CreateMap<SeniorAccompaniedEntity, SeniorAccompaniedDto>();
            CreateMap<SeniorAccompaniedDto, SeniorAccompaniedEntity>();
            CreateMap<SeniorAccompaniedResponse, SeniorAccompaniedEntity>();
            CreateMap<SeniorAccompaniedResponse, SeniorAccompaniedDto>();
        }
    }
}
