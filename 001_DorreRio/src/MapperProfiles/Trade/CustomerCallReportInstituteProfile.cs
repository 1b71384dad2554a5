/*
 * Converts customer call reports for institutes between mobile create DTOs, flat trade entities,
 * outgoing save requests and analytics shapes. Inbound, the create map flattens the nested
 * location, image and lookup objects onto entity columns. Outbound, the entity-to-request map
 * rebuilds those groups by handing the whole entity to the location and image maps further down.
 * The analytics maps declare no member rules and match properties by name alone.
 */
using AutoMapper;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Response.Trade;
using System;

namespace DorreRio.MapperProfiles.Trade
{
    public class CustomerCallReportInstituteProfile : Profile
    {
        public CustomerCallReportInstituteProfile()
        {
            // Missing lookup objects resolve to a null code or to Guid.Empty, so a report sent
            // without a project stores ProjectGuid as Guid.Empty rather than null.
            CreateMap<CustomerCallReportInstituteCreateDto, TradeCustomerCallReportInstituteEntity>()
                .ForMember(dst => dst.SeniorAccompaniedCode, opts =>
                {
                    opts.MapFrom(src => src.SeniorAccompanied != null ? src.SeniorAccompanied.SeniorAccompaniedCode : null);
                })
                .ForMember(dst => dst.DepartmentWithPersonGuid, opts =>
                {
                    opts.MapFrom(src => src.InstituteCustomerDepartmentPerson != null ? src.InstituteCustomerDepartmentPerson.Guid : Guid.Empty);
                })
                .ForMember(dst => dst.RemarksCode, opts =>
                {
                    opts.MapFrom(src => src.RemarkItem != null ? src.RemarkItem.RemarkCode : null);
                })
                .ForMember(dst => dst.ProjectGuid, opts =>
                {
                    opts.MapFrom(src => src.CustomerProject != null ? src.CustomerProject.Guid : Guid.Empty);
                })
                .ForMember(dst => dst.Latitude, opts =>
                {
                    // Location and Image have no null guard here, unlike the lookup objects above.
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
                    opts.MapFrom(src => src.Image.ImageGuid);
                })
                .ForMember(dst => dst.ImageName, opts =>
                {
                    opts.MapFrom(src => src.Image.ImageName);
                })
                .ForMember(dst => dst.UserEmail, opts =>
                {
                    opts.MapFrom(src => src.UserEmail);
                })
                .ForMember(dst => dst.CreatedMobileDatetime, opts =>
                {
                    opts.MapFrom(src => src.CreatedMobileDatetime);
                })
                .ForMember(dst => dst.CustomerCallReportInstituteGuid, opts =>
                {
                    // The DTO's own Guid becomes the report key column; the request map below
                    // copies it back into Guid, so the two maps must stay paired.
                    opts.MapFrom(src => src.Guid);
                })
                .ForMember(dst => dst.CalculatedCreatedMobileDatetime, opts =>
                {
                    opts.MapFrom(src => src.CalculatedCreatedMobileDatetime);
                });
            // With no member rules, only properties whose names match between the report DTO and
            // the product entity are copied; any others keep their defaults.
            CreateMap<CustomerCallReportInstituteCreateDto, TradeCustomerCallReportInstituteProductEntity>();
            // Each product line in a create DTO maps through this entry, separately from its
            // parent report.
            CreateMap<CustomerCallReportInstituteProductCreateDto, TradeCustomerCallReportInstituteProductEntity>();

            CreateMap<TradeCustomerCallReportInstituteEntity, SaveCustomerCallReportInstituteRequest>()
                .ForMember(dst => dst.Guid, opts =>
                {
                    opts.MapFrom(src => src.CustomerCallReportInstituteGuid);
                })
                .ForMember(dst => dst.Location, opts =>
                {
                    // Passing the entity itself makes AutoMapper use the
                    // entity-to-SaveLocationRequest map defined below to fill Location from the
                    // flat latitude, longitude, address and mock-location columns.
                    opts.MapFrom(src => src);
                })
                .ForMember(dst => dst.Image, opts =>
                {
                    // The image map below regroups the flat image columns in the same way.
                    opts.MapFrom(src => src);
                });

            // Product entities map to their save requests by matching names only.
            CreateMap<TradeCustomerCallReportInstituteProductEntity, SaveCustomerCallReportInstituteProductRequest>();

            // Reached through the Location member of the request map above; it reverses the
            // flattening done in the create map.
            CreateMap<TradeCustomerCallReportInstituteEntity, SaveLocationRequest>()
                .ForMember(dst => dst.Address, opts =>
                {
                    opts.MapFrom(src => src.Address);
                })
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
                });

            // Reached through the Image member of the request map, pairing with the ImageGuid and
            // ImageName columns written from the DTO's Image.
            CreateMap<TradeCustomerCallReportInstituteEntity, SaveImageRequest>()
                .ForMember(dst => dst.ImageGuid, opts =>
                {
                    opts.MapFrom(src => src.ImageGuid);
                })
                .ForMember(dst => dst.ImageName, opts =>
                {
                    opts.MapFrom(src => src.ImageName);
                });
         
            // Analytics responses are stored as entities by name-matched copying.
            CreateMap<AnalyticCustomerCallReportInstituteResponse, AnalyticCustomerCallReportInstituteEntity>();
           

            // Stored analytics entities and raw query results both end as the same DTO, so a
            // property added to the DTO should exist under the same name on both sources.
            CreateMap<AnalyticCustomerCallReportInstituteEntity, AnalyticCustomerCallReportInstituteDto>();

            CreateMap<AnalyticCustomerCallReportInstituteQueryResult, AnalyticCustomerCallReportInstituteDto>();

        }
    }
}
