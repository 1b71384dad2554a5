/*
 * Configures AutoMapper maps for competitor reports: a create DTO is flattened into a report
 * entity, and report and product entities become save requests whose nested location and image
 * parts come from the two maps at the end.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class CompetitorProductProfile : Profile
    {
        public CompetitorProductProfile()
        {
            CreateMap<ProductEntity, CompetitorReportProductDto>();

            // The DTO nests coordinates, address and mock flag under Location; these members lift
            // them onto the entity's flat fields.
            CreateMap<CompetitorReportCreateDto, TradeCompetitorReportEntity>()
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Location.Latitude))
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Location.Longitude))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Location.Address))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.Location.IsMockLocation));

            // The whole entity is the source, so AutoMapper builds Location through the
            // entity-to-SaveLocationRequest map below.
            CreateMap<TradeCompetitorReportEntity, SaveTradeCompetitorReportRequest>()
                .ForMember(dst => dst.Location, opts => opts.MapFrom(src => src));

            // Image is built from the entity itself through the SaveImageRequest map when
            // ImageName is set; with a null ImageName, Image stays null.
            CreateMap<TradeCompetitorProductReportEntity, SaveTradeCompetitorProductReportRequest>()
                .ForMember(dst => dst.ProductName, opts => opts.MapFrom(src => src.CompetitorProductName))
                .ForMember(dst => dst.Image, opts => opts.MapFrom(src => src.ImageName != null ? src : null));

            // Save
            CreateMap<TradeCompetitorReportEntity, SaveLocationRequest>()
                 .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address))
                 .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
                 .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
                 .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation));

            CreateMap<TradeCompetitorProductReportEntity, SaveImageRequest>()
                .ForMember(dst => dst.ImageGuid, opts => opts.MapFrom(src => src.ImageGuid))
                .ForMember(dst => dst.ImageName, opts => opts.MapFrom(src => src.ImageName));
        }
    }
}
