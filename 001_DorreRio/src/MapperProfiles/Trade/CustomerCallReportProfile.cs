/*
 * AutoMapper profile that moves customer call reports between the mobile create DTO, the trade
 * entity, the outgoing save request, and the analytic response, entity, DTO and query-result
 * shapes. Nested location and image data on the DTO are flattened into entity columns. The
 * entity-to-request map rebuilds those nested objects by passing the whole entity through the
 * SaveLocationRequest and SaveImageRequest maps further down. Members without explicit
 * configuration map by AutoMapper's name convention.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults;
using DorreRio.Models.Response.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using System;
using DorreRio.Entities.Analytics.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class CustomerCallReportProfile : Profile
    {
        public CustomerCallReportProfile()
        {
            CreateMap<CustomerCallReportCreateDto, TradeCustomerCallReportEntity>()
               .ForMember(dst => dst.SeniorAccompaniedCode, opts =>
               {
                   // A report with no SeniorAccompanied object gets a null code, not a lookup on a
                   // missing object; RemarkItem below is handled the same way.
                   opts.MapFrom(src => src.SeniorAccompanied != null ?
                       src.SeniorAccompanied.SeniorAccompaniedCode : null);
               })
               .ForMember(dst => dst.RemarkCode, opts =>
               {
                   opts.MapFrom(src => src.RemarkItem != null ?
                       src.RemarkItem.RemarkCode : null);
               })
               .ForMember(dst => dst.Latitude, opts =>
               {
                   // Location is flattened into four entity columns: Latitude, Longitude, Address
                   // and IsMockLocation. The TradeCustomerCallReportEntity to SaveLocationRequest
                   // map regroups the same four columns.
                   opts.MapFrom(src => src.Location.Latitude);
               })
               .ForMember(dst => dst.Longitude, opts =>
               {
                   opts.MapFrom(src => src.Location.Longitude);
               })
               .ForMember(dst => dst.Address, opts =>
               {
                   opts.MapFrom(src => src.Location.Address);
               })
               .ForMember(dst => dst.IsMockLocation, opts =>
               {
                   opts.MapFrom(src => src.Location.IsMockLocation);
               })
               .ForMember(dst => dst.ImageGuid, opts =>
               {
                   // Image guid and name become flat columns. On the way back to a request, an
                   // unset ImageGuid means no Image object is sent.
                   opts.MapFrom(src => src.Image.ImageGuid);
               })
               .ForMember(dst => dst.ImageName, opts =>
               {
                   opts.MapFrom(src => src.Image.ImageName);
               })
               .ForMember(dst => dst.UserEmail, opts =>
               {
                   opts.MapFrom(src => src.AppUserEmail);
               })
               .ForMember(dst => dst.CreatedMobileDatetime, opts =>
               {
                   // The device-reported CreatedAt and the CalculatedCreatedAt value are stored in
                   // separate columns, so both are kept.
                   opts.MapFrom(src => src.CreatedAt);
               })
               .ForMember(dst => dst.CalculatedCreatedMobileDatetime, opts =>
               {
                   opts.MapFrom(src => src.CalculatedCreatedAt);
               });

            // Only the two codes that sit inside nested objects need configuring here; the
            // remaining request members are filled by matching names.
            CreateMap<CustomerCallReportCreateDto, SaveCustomerCallReportRequest>()
                .ForMember(dst => dst.SeniorAccompaniedCode, opts =>
                {
                    opts.MapFrom(src => src.SeniorAccompanied != null ? src.SeniorAccompanied.SeniorAccompaniedCode : null);
                })
                .ForMember(dst => dst.RemarksCode, opts =>
                {
                    opts.MapFrom(src => src.RemarkItem != null ? src.RemarkItem.RemarkCode : null);
                });

            CreateMap<AnalyticCustomerCallReportResponse, AnalyticCustomerCallReportEntity>()
                .ForMember(dst => dst.Remarks, opts =>
                    {
                        // The description falls back to the code. For example, Remarks null and
                        // RemarksCode "R1" give an entity Remarks of "R1". SeniorAccompanied below
                        // follows the same rule.
                        opts.MapFrom(src => src.Remarks == null ? src.RemarksCode : src.Remarks);
                    }
                )
                .ForMember(dst => dst.SeniorAccompanied, opts =>
                    {
                        opts.MapFrom(src => src.SeniorAccompanied == null ? src.SeniorAccompaniedCode : src.SeniorAccompanied);
                    }
                );

            CreateMap<AnalyticCustomerCallReportEntity, AnalyticCustomerCallReportDto>();

            CreateMap<TradeCustomerCallReportEntity, SaveCustomerCallReportRequest>()
                .ForMember(dst => dst.Guid, opts =>
                {
                    // The entity keeps the create DTO's identifier under a different name, so it
                    // is renamed back to Guid for the request.
                    opts.MapFrom(src => src.CustomerCallReportCreateGuid);
                })
                .ForMember(dst => dst.RemarksCode, opts =>
                {
                    opts.MapFrom(src => src.RemarkCode);
                })
                .ForMember(dst => dst.Location, opts =>
                {
                    // Mapping the whole entity makes AutoMapper use the
                    // entity-to-SaveLocationRequest map, which turns the flat columns back into a
                    // nested location.
                    opts.MapFrom(src => src);
                })
                .ForMember(dst => dst.Image, opts =>
                {
                    // new Guid() equals Guid.Empty. An entity with an unset ImageGuid therefore
                    // gets a null Image rather than an image request with an empty guid. Any other
                    // value goes through the entity-to-SaveImageRequest map.
                    opts.MapFrom(
                        src =>
                            src.ImageGuid != new Guid() ?
                                src
                                :
                                null);
                });

            // Source and destination members share names here, so these settings state explicitly
            // what the name convention would pick.
            CreateMap<TradeCustomerCallReportEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Longitude, opts =>
                {
                    opts.MapFrom(src => src.Longitude);
                })
                .ForMember(dst => dst.Latitude, opts =>
                {
                    opts.MapFrom(src => src.Latitude);
                })
                .ForMember(dst => dst.IsMockLocation, opts =>
                {
                    opts.MapFrom(src => src.IsMockLocation);
                })
                .ForMember(dst => dst.Address, opts =>
                {
                    opts.MapFrom(src => src.Address);
                });

            CreateMap<TradeCustomerCallReportEntity, SaveImageRequest>()
                .ForMember(dst => dst.ImageGuid, opts =>
                {
                    opts.MapFrom(src => src.ImageGuid);
                })
                .ForMember(dst => dst.ImageName, opts =>
                {
                    opts.MapFrom(src => src.ImageName);
                });

            // Query results map straight to the analytic DTO by member name, without first going
            // through the analytic entity.
            CreateMap<AnalyticCustomerCallReportQueryResult, AnalyticCustomerCallReportDto>();
            
        }
    }
}
