/*
 * Configures the AutoMapper maps used for stock reports. The mobile create DTO is flattened into
 * the stored stock entity, and that entity is later expanded back into a save request with nested
 * location and image objects. The product and analytic-response maps copy properties by matching
 * names. AutoMapper resolves nested maps when the configuration is built, so the order of the
 * declarations below does not matter.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Extensions;
using DorreRio.Models;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Response.Trade;
using System;

namespace DorreRio.MapperProfiles.Trade
{
    public class StockReportProfile : Profile
    {
        public StockReportProfile()
        {
            CreateMap<ProductEntity, StockReportProductDto>();
            CreateMap<StockReportCreateDto, SaveStockReportRequest>();
            CreateMap<AnalyticStockReportResponse, AnalyticTradeStockReportEntity>();
            // Copies the DTO's nested Location and Image values into flat entity columns.
            // AppUserEmail and the two CreatedAt values need explicit mappings because their names
            // differ on the entity, while any member not listed is matched by name.
            CreateMap<StockReportCreateDto, TradeCustomerProductStockEntity>()
                .ForMember(dst => dst.UserEmailAddress, opts => opts.MapFrom(src => src.AppUserEmail))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Location.Latitude))
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Location.Longitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.Location.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Location.Address))
                .ForMember(dst => dst.ImageGuid, opts => opts.MapFrom(src => src.Image.ImageGuid))
                .ForMember(dst => dst.ImageName, opts => opts.MapFrom(src => src.Image.ImageName))
                .ForMember(dst => dst.ImagePath, opts => opts.MapFrom(src => src.Image.ImagePath))
                .ForMember(dst => dst.CreatedMobileDatetime, opts => opts.MapFrom(src => src.CreatedAt))
                .ForMember(dst => dst.CalculatedCreatedMobileDatetime, opts => opts.MapFrom(src => src.CalculatedCreatedAt));
            // Renames entity columns back to request names, for example RXStatus to RxStatus and
            // ExpiredItems to ExpiredQuantity. Location is built from the whole entity through the
            // SaveLocationRequest map below. Image uses the SaveImageRequest map only when
            // ImageName is set; otherwise its source is null.
            CreateMap<TradeCustomerProductStockEntity, SaveStockReportRequest>()
                .ForMember(dst => dst.Guid, opts => opts.MapFrom(src => src.StockReportGuid))
                .ForMember(dst => dst.UserEmail, opts => opts.MapFrom(src => src.UserEmailAddress))
                .ForMember(dst => dst.FeedBack, opts => opts.MapFrom(src => src.Remarks))
                .ForMember(dst => dst.RxRemarks, opts => opts.MapFrom(src => src.RXRemarks))
                .ForMember(dst => dst.ExpiredQuantity, opts => opts.MapFrom(src => src.ExpiredItems))
                .ForMember(dst => dst.RxStatus, opts => opts.MapFrom(src => src.RXStatus))
                .ForMember(dst => dst.BatchNo, opts => opts.MapFrom(src => src.BatchNumber))
                .ForMember(dst => dst.Location, opts => opts.MapFrom(src => src))
                .ForMember(dst => dst.Image, opts => opts.MapFrom(src => src.ImageName != null ? src : null));
            // Serves the Location member of the save-request map above by copying the four flat
            // location columns.
            CreateMap<TradeCustomerProductStockEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Longitude, opts => opts.MapFrom(src => src.Longitude))
                .ForMember(dst => dst.Latitude, opts => opts.MapFrom(src => src.Latitude))
                .ForMember(dst => dst.IsMockLocation, opts => opts.MapFrom(src => src.IsMockLocation))
                .ForMember(dst => dst.Address, opts => opts.MapFrom(src => src.Address));
            // Serves the Image member above; other members of SaveImageRequest are filled only by
            // name matching.
            CreateMap<TradeCustomerProductStockEntity, SaveImageRequest>()
                .ForMember(dst => dst.ImageGuid, opts => opts.MapFrom(src => src.ImageGuid))
                .ForMember(dst => dst.ImageName, opts => opts.MapFrom(src => src.ImageName));
        }
    }
}
