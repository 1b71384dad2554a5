/*
 * Maps visit types both ways between entities and DTOs, and maps response objects directly into
 * either, matching members by name.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class VisitTypeProfile : Profile
    {
        public VisitTypeProfile()
        {
            CreateMap<VisitTypeEntity, VisitTypeDto>();
            CreateMap<VisitTypeDto, VisitTypeEntity>();
            CreateMap<VisitTypeResponse, VisitTypeEntity>();
            CreateMap<VisitTypeResponse, VisitTypeDto>();
        }
    }
}
