/*
 * Configures AutoMapper maps that turn a create DTO into a trade customer entity and turn that
 * entity back into a save request. The create map flattens the nested type, location and image
 * objects into flat entity columns. The reverse map rebuilds those nested objects. It builds the
 * location through the entity-to-location map at the end.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class PPOSMReportProfile : Profile
    {
        public PPOSMReportProfile()
        {
            // The type, location and image values come from nested DTO objects, so each entity
            // column is named explicitly.
            CreateMap<PPOSMCreateDto, TradePPOSMCustomerEntity>()
                .ForMember(dst => dst.TypeOfUnitGuid, opts => opts.MapFrom(src => src.tPOSMPPOSMTypeDto.Guid))
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Location.Longitude))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Location.Latitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.Location.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Location.Address))
                .ForMember(dst => dst.PreImageGuid, opts => opts.MapFrom(src => src.PreImage.ImageGuid))
                .ForMember(dst => dst.PreImageName, opts => opts.MapFrom(src => src.PreImage.ImageName))
                .ForMember(dst => dst.PostImageGuid, opts => opts.MapFrom(src => src.PostImage.ImageGuid))
                .ForMember(dst => dst.PostImageName, opts => opts.MapFrom(src => src.PostImage.ImageName));

            CreateMap<TradePPOSMCustomerEntity, SavePPOSMRequest>()
                .ForMember(dst => dst.Location, opts => opts.MapFrom(src => src))
                .ForMember(dst => dst.PreImage, opts => opts.MapFrom(src => src.PreImageGuid != null ? new SaveImageRequest(src.PreImageGuid.Value, src.PreImageName!) : null))
                .ForMember(dst => dst.PostImage, opts => opts.MapFrom(src => src.PostImageGuid != null ? new SaveImageRequest(src.PostImageGuid.Value, src.PostImageName!) : null));

            // Provides the nested Location for the save request, copying the four location columns
            // back from the flat entity.
            CreateMap<TradePPOSMCustomerEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation));
        }
    }
}
