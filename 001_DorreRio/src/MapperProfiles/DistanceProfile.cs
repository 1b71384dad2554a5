/*
 * Distance data follows the same pattern: entity and DTO map both ways, and DistanceResponse maps
 * directly into either one.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class DistanceProfile : Profile
    {
        public DistanceProfile()
        {
            CreateMap<DistanceEntity, DistanceDto>();
            CreateMap<DistanceDto, DistanceEntity>();
            CreateMap<DistanceResponse, DistanceEntity>();
            CreateMap<DistanceResponse, DistanceDto>();
        }
    }
}
