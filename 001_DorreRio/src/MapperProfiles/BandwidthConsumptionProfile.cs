/*
 * Maps bandwidth consumption records between entity and DTO in both directions, and from either
 * form into BandwidthConsumptionSyncUpRequest. No map leads back from the request.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;

namespace DorreRio.MapperProfiles
{
    public class BandwidthConsumptionProfile : Profile
    {
        public BandwidthConsumptionProfile()
        {
            CreateMap<BandwidthConsumptionEntity, BandwidthConsumptionDto>();
            CreateMap<BandwidthConsumptionDto, BandwidthConsumptionEntity>();
            CreateMap<BandwidthConsumptionDto, BandwidthConsumptionSyncUpRequest>();
            CreateMap<BandwidthConsumptionEntity, BandwidthConsumptionSyncUpRequest>();
        }
    }
}
