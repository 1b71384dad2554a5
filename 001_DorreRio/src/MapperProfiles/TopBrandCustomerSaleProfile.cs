/*
 * Configures AutoMapper conversions for top-brick and top-customer sales data, in three stages.
 * API responses become entities, and entity collections become summary DTOs through custom
 * converters. Each entity row becomes a current-month DTO and a year-to-date DTO, and those DTOs
 * are then reshaped into name/value/order graph points. Dashboard analytic rows become brick or
 * customer analysis DTOs, which collapse into one shared analysis type.
 */
using AutoMapper;
using DorreRio.Converters;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;
using System.Collections.Generic;

namespace DorreRio.MapperProfiles
{
    public class TopBrandCustomerSaleProfile : Profile
    {
        public TopBrandCustomerSaleProfile()
        {
            // Matched only by AutoMapper's same-name convention, so renaming a property on either
            // side silently leaves it unmapped.
            CreateMap<TopBrandCustomerSaleResponse, TopBrandCustomerSaleEntity>();

            // A whole collection maps to one DTO, so the custom converter, not per-member rules,
            // decides how the rows are split and grouped.
            CreateMap<IEnumerable<TopBrickSaleEntity>, TopBrickSaleDto>()
                .ConvertUsing<TopBrickSaleEntitiesToTopBrickSaleDtoConverter>();

            CreateMap<TopBrickSaleEntity, TopCurrentMonthBrickSaleDto>();
            CreateMap<TopBrickSaleEntity, TopYearToDateBrickSaleDto>()
                .ForMember(dest => dest.DistributorId, opt => opt.MapFrom(src => src.YearToDateDistributorId))
                .ForMember(dest => dest.BrickId, opt => opt.MapFrom(src => src.YearToDateBrickId))
                .ForMember(dest => dest.BrickName, opt => opt.MapFrom(src => src.YearToDateBrickName))
                .ForMember(dest => dest.ActualValue, opt => opt.MapFrom(src => src.YearToDateActualValue))
                ;

            CreateMap<IEnumerable<TopCustomerSaleEntity>, TopCustomerSaleDto>()
                .ConvertUsing<TopCustomerSaleEntitiesToTopCustomerSaleDtosConverter>();

            // Customer rows keep current-month values in Customer-prefixed columns, so every
            // shared member must be redirected explicitly.
            CreateMap<TopCustomerSaleEntity, TopCurrentMonthCustomerSaleDto>()
                .ForMember(dest => dest.DistributorId, opt => opt.MapFrom(src => src.CustomerDistributorId))
                .ForMember(dest => dest.BrickId, opt => opt.MapFrom(src => src.CustomerBrickId))
                .ForMember(dest => dest.BrickName, opt => opt.MapFrom(src => src.CustomerBrickName))
                .ForMember(dest => dest.ActualValue, opt => opt.MapFrom(src => src.CustomerActualValue))
                ;

            CreateMap<TopCustomerSaleEntity, TopYearToDateCustomerSaleDto>()
                .ForMember(dest => dest.DistributorId, opt => opt.MapFrom(src => src.CustomerYearToDateDistributorId))
                .ForMember(dest => dest.BrickId, opt => opt.MapFrom(src => src.CustomerYearToDateBrickId))
                .ForMember(dest => dest.BrickName, opt => opt.MapFrom(src => src.CustomerYearToDateBrickName))
                .ForMember(dest => dest.ActualValue, opt => opt.MapFrom(src => src.CustomerYearToDateActualValue))
                ;

            // The brick and customer summaries both flatten into one graph type, so charts can
            // treat them alike.
            CreateMap<TopBrickSaleDto, TopSaleGraphDataDto>();
            CreateMap<TopCustomerSaleDto, TopSaleGraphDataDto>();

            // OrderBy carries SerialNo, keeping the rank order from the source rows.
            CreateMap<TopCurrentMonthBrickSaleDto, TopSaleGraphValuesDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.BrickName))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.ActualValue))
                .ForMember(dest => dest.OrderBy, opt => opt.MapFrom(src => src.SerialNo));

            CreateMap<TopYearToDateBrickSaleDto, TopSaleGraphValuesDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.BrickName))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.ActualValue))
                .ForMember(dest => dest.OrderBy, opt => opt.MapFrom(src => src.SerialNo));

            // The label joins both names, so CustomerName "C1" with BrickName "B2" becomes "C1
            // (B2)".
            CreateMap<TopCurrentMonthCustomerSaleDto, TopSaleGraphValuesDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => $"{src.CustomerName} ({src.BrickName})"))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.ActualValue))
                .ForMember(dest => dest.OrderBy, opt => opt.MapFrom(src => src.SerialNo));

            CreateMap<TopYearToDateCustomerSaleDto, TopSaleGraphValuesDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => $"{src.CustomerName} ({src.BrickName})"))
                .ForMember(dest => dest.Value, opt => opt.MapFrom(src => src.ActualValue))
                .ForMember(dest => dest.OrderBy, opt => opt.MapFrom(src => src.SerialNo));

            CreateMap<IEnumerable<DashboardAnalyticEntity>, TopBrickSaleTsoAnalysisDto>()
                .ConvertUsing<DashboardAnalyticEntityToTopBrickSaleTsoAnalyticDtoConverter>();

            CreateMap<IEnumerable<DashboardAnalyticEntity>, TopCustomerSaleTsoAnalysisDto>()
                .ConvertUsing<DashboardAnalyticEntityToTopCustomerSaleAnalyticDtoConverter>();

            // Both analysis DTOs converge on one output type, matched by member name.
            CreateMap<TopBrickSaleTsoAnalysisDto, TopSaleTsoAnalysisDto>();
            CreateMap<TopCustomerSaleTsoAnalysisDto, TopSaleTsoAnalysisDto>();
        }
    }
}
