/*
 * Registers AutoMapper maps for POSM unit types and report products, mostly matching properties by
 * name; the PPOSM create map also reads a nested value.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Response.Trade;
using System;

namespace DorreRio.MapperProfiles.Trade
{
    public class TPOSMPPOSMTypeProfile : Profile
    {
        public TPOSMPPOSMTypeProfile()
        {
            CreateMap<TPOSMPPOSMTypeEntity, TPOSMPPOSMTypeDto>();

            // TypeOfUnitGuid is taken from the Guid of the type DTO chosen on the create DTO.
            CreateMap<PPOSMCreateDto, SavePPOSMRequest>()
                .ForMember(dst => dst.TypeOfUnitGuid, opts => opts.MapFrom(src => src.tPOSMPPOSMTypeDto.Guid));

            CreateMap<TPOSMPPOSMTypeResponse, TPOSMPPOSMTypeEntity>();

            CreateMap<ProductEntity, TPOSMReportProductDto>();
        }
    }
}
