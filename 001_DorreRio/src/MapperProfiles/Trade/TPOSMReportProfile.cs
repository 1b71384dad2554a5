/*
 * Registers AutoMapper maps for TPOSM customer reports. Save requests become stored customer and
 * customer-product entities, and those entities are mapped back into report requests. The
 * customer's flat location columns are regrouped into a nested location request.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class TPOSMReportProfile : Profile
    {
        public TPOSMReportProfile()
        {
            CreateMap<SaveTPOSMCustomerRequest, TradeTPOSMCustomerEntity>();
            CreateMap<SaveTPOSMCustomerProductRequest, TradeTPOSMCustomerProductEntity>();

            // Location is built from the whole entity through the SaveLocationRequest map below,
            // and UserEmailAddress is renamed to UserEmail; other members match by name.
            CreateMap<TradeTPOSMCustomerEntity, SaveTradeTPOSMCutomerReportRequest>()
                .ForMember(dst => dst.Location, opts => opts.MapFrom(src=> src))
                .ForMember(dst => dst.UserEmail, opts => opts.MapFrom(src => src.UserEmailAddress));

            CreateMap<TradeTPOSMCustomerProductEntity, SaveTradeTPOSMCustomerProductRequest>();

            // Serves the Location member above by copying the four flat location columns.
            CreateMap<TradeTPOSMCustomerEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address));
        }
    }
}
