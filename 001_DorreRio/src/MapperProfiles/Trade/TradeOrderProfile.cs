/*
 * Defines AutoMapper maps for trade orders. Analytic responses flow to entities and then to DTOs,
 * and save requests convert to entities and back again. The entity keeps its location fields flat,
 * while the request nests them under Location, so one direction flattens that object and the other
 * rebuilds it.
 */
using System;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Response.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class TradeOrderProfile : Profile
    {
        public TradeOrderProfile()
        {
            CreateMap<AnalyticTradeOrderResponse, AnalyticTradeOrderEntity>();

            CreateMap<AnalyticTradeOrderEntity, AnalyticTradeOrderDto>();

            // Renames the timestamp and email members and flattens Location's four fields onto the
            // entity; other members copy by matching names.
            CreateMap<SaveTradeOrderRequest, TradeOrderEntity>()
                .ForMember(dst => dst.Guid, opts => opts.MapFrom(src => src.Guid))
                .ForMember(dst => dst.CreatedAt, opts => opts.MapFrom(src => src.CreatedMobileDatetime))
                .ForMember(dst => dst.CalculatedCreatedAt, opts => opts.MapFrom(src => src.CalculatedCreatedMobileDatetime))
                .ForMember(dst => dst.UserEmailAddress, opts => opts.MapFrom(src => src.UserEmail))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Location.Latitude))
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Location.Longitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.Location.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Location.Address));

            // Location is built from the whole entity through the
            // TradeOrderEntity-to-SaveLocationRequest map below, so that map must stay registered.
            CreateMap<TradeOrderEntity, SaveTradeOrderRequest>()
                .ForMember(dst => dst.UserEmail, opts => opts.MapFrom(src => src.UserEmailAddress))
                .ForMember(dst => dst.CreatedMobileDatetime, opts => opts.MapFrom(src => src.CreatedAt))
                .ForMember(dst => dst.CalculatedCreatedMobileDatetime, opts => opts.MapFrom(src => src.CalculatedCreatedAt))
                .ForMember(dst => dst.Location, opts => opts.MapFrom(src => src));

            // Picks the four flat location fields back into a location request for the map above.
            CreateMap<TradeOrderEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address));

            // Copies products to order product DTOs purely by matching member names.
            CreateMap<ProductEntity, TradeOrderProductDto>();
        }
    }
}
