/*
 * Sets up AutoMapper maps that take a customer survey from its create DTO into the entity, then
 * from the entity into a save request. On the way in, the nested location is flattened into entity
 * columns; on the way out, it is rebuilt from them.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;

namespace DorreRio.MapperProfiles.Trade;

public class CustomerSurveyProfile : Profile
{
    public CustomerSurveyProfile()
    {
        // Copies the four fields of the nested Location into flat entity columns; every other
        // member maps by matching name.
        CreateMap<CustomerSurveyCreateDto, TradeCustomerSurveyEntity>()
            .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Location.Longitude))
            .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Location.Latitude))
            .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.Location.IsMockLocation))
            .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Location.Address));

        // Passes the whole entity as the source for Location, so AutoMapper uses the
        // entity-to-SaveLocationRequest map below to rebuild the nested object.
        CreateMap<TradeCustomerSurveyEntity, SaveCustomerSurveyRequest>()
            .ForMember(dst => dst.Location, opts => opts.MapFrom(src => src));

        CreateMap<TradeCustomerSurveyEntity, SaveLocationRequest>()
            .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
            .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
            .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address))
            .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation));
    }
}
