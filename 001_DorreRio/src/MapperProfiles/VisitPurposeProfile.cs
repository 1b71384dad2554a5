/*
 * Maps visit purposes from response objects into entities, then from entities into DTOs, matching
 * members by name.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class VisitPurposeProfile : Profile
    {
        public VisitPurposeProfile()
        {
            CreateMap<VisitPurposeResponse, VisitPurposeEntity>();
            CreateMap<VisitPurposeEntity, VisitPurposeDto>();
        }
    }
}
