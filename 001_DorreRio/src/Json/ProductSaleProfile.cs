/*
 * Configures AutoMapper conversions between product sale entities, DTOs and responses. The
 * entity-to-DTO map fills each derived metric by passing pairs or groups of raw entity figures to
 * SaleFormulas. AutoMapper copies any other members with matching names by its naming convention.
 * The other three maps have no member rules, so they rely on that convention alone. The
 * constructor only registers the maps, so the profile has to be added to a mapper configuration
 * before any of these conversions can run.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.Json
{
    public class ProductSaleProfile : Profile
    {
        /// <summary>
        /// Each CreateMap call records a rule; no values are computed until a mapper maps an
        /// object.
        /// </summary>
        public ProductSaleProfile()
        {
            // Achievement members pass an actual figure with its target. Growth members pass the
            // actual figure with the matching last-year or last-month figure, for each period:
            // current month, quarter and year to date, in both Unit and Value forms. The Mtd
            // members compare the current-month actuals with Mtd figures. The expected-sale
            // members also pass MonthDays and TotalDays. The expected-achievement pair uses the
            // full current-month target, not MtdTargetUnit or MtdTargetValue. The lambdas are
            // typed expressions, so renaming a source or destination member fails at compile time.
            CreateMap<ProductSaleEntity, ProductSaleDto>()
                .ForMember(dst => dst.AchUnitCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualUnitCurrentMonth, src.TargetUnitCurrentMonth)))
                .ForMember(dst => dst.AchUnitQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualUnitQuarter, src.TargetUnitQuarter)))
                .ForMember(dst => dst.AchUnitYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualUnitYearToDate, src.TargetUnitYearToDate)))
                .ForMember(dst => dst.AchValueCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualValueCurrentMonth, src.TargetValueCurrentMonth)))
                .ForMember(dst => dst.AchValueQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualValueQuarter, src.TargetValueQuarter)))
                .ForMember(dst => dst.AchValueYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualValueYearToDate, src.TargetValueYearToDate)))
                .ForMember(dst => dst.GrowthOverLastYearUnitCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitCurrentMonth, src.LastYearUnitCurrentMonth)))
                .ForMember(dst => dst.GrowthOverLastYearUnitQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitQuarter, src.LastYearUnitQuarter)))
                .ForMember(dst => dst.GrowthOverLastYearUnitYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitYearToDate, src.LastYearUnitYearToDate)))
                .ForMember(dst => dst.GrowthOverLastYearValueCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueCurrentMonth, src.LastYearValueCurrentMonth)))
                .ForMember(dst => dst.GrowthOverLastYearValueQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueQuarter, src.LastYearValueQuarter)))
                .ForMember(dst => dst.GrowthOverLastYearValueYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueYearToDate, src.LastYearValueYearToDate)))
                .ForMember(dst => dst.GrowthOverLastMonthUnitCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitCurrentMonth, src.ActualUnitLastMonth)))
                .ForMember(dst => dst.GrowthOverLastMonthUnitQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitQuarter, src.ActualUnitLastMonthQuarter)))
                .ForMember(dst => dst.GrowthOverLastMonthUnitYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitYearToDate, src.ActualUnitLastMonthYearToDate)))
                .ForMember(dst => dst.GrowthOverLastMonthValueCurrentMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueCurrentMonth, src.ActualValueLastMonth)))
                .ForMember(dst => dst.GrowthOverLastMonthValueQuarter, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueQuarter, src.ActualValueLastMonthQuarter)))
                .ForMember(dst => dst.GrowthOverLastMonthValueYearToDate, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueYearToDate, src.ActualValueLastMonthYearToDate)))
                .ForMember(dst => dst.MtdActualUnitAchievement, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualUnitCurrentMonth, src.MtdTargetUnit)))
                .ForMember(dst => dst.MtdActualUnitGrowthOverLastMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitCurrentMonth, src.MtdLastMonthUnit)))
                .ForMember(dst => dst.MtdActualUnitGrowthOverLastYear, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualUnitCurrentMonth, src.MtdLastYearUnit)))
                .ForMember(dst => dst.MtdActualUnitExpected, opts =>
                    opts.MapFrom(src => SaleFormulas.GetExpectedSale(src.ActualUnitCurrentMonth, src.MonthDays, src.TotalDays)))
                .ForMember(dst => dst.MtdActualUnitExpectedAchievement, opts =>
                    opts.MapFrom(src => SaleFormulas.GetExpectedSaleAchievement(src.ActualUnitCurrentMonth, src.MonthDays, src.TotalDays, src.TargetUnitCurrentMonth)))
                .ForMember(dst => dst.MtdActualUnitLastMonthDifference, opts =>
                    opts.MapFrom(src => SaleFormulas.GetDifference(src.ActualUnitCurrentMonth, src.MtdLastMonthUnit)))
                .ForMember(dst => dst.MtdActualValueAchievement, opts =>
                    opts.MapFrom(src => SaleFormulas.GetAchievement(src.ActualValueCurrentMonth, src.MtdTargetValue)))
                .ForMember(dst => dst.MtdActualValueGrowthOverLastMonth, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueCurrentMonth, src.MtdLastMonthValue)))
                .ForMember(dst => dst.MtdActualValueGrowthOverLastYear, opts =>
                    opts.MapFrom(src => SaleFormulas.GetGrowth(src.ActualValueCurrentMonth, src.MtdLastYearValue)))
                .ForMember(dst => dst.MtdActualValueExpected, opts =>
                    opts.MapFrom(src => SaleFormulas.GetExpectedSale(src.ActualValueCurrentMonth, src.MonthDays, src.TotalDays)))
                .ForMember(dst => dst.MtdActualValueExpectedAchievement, opts =>
                    opts.MapFrom(src => SaleFormulas.GetExpectedSaleAchievement(src.ActualValueCurrentMonth, src.MonthDays, src.TotalDays, src.TargetValueCurrentMonth)))
                .ForMember(dst => dst.MtdActualValueLastMonthDifference, opts =>
                    opts.MapFrom(src => SaleFormulas.GetDifference(src.ActualValueCurrentMonth, src.MtdLastMonthValue)));

            // This map has no rules, so each entity member is filled only from a DTO member with
            // the same name.
            CreateMap<ProductSaleDto, ProductSaleEntity>();
            // Response data becomes an entity through name matching alone.
            CreateMap<ProductSaleResponse, ProductSaleEntity>();
            // A direct response-to-DTO conversion only uses name matching, so the
            // SaleFormulas-derived members are not computed here unless the response carries
            // same-named values. To get them computed, map the response to an entity first, then
            // the entity to a DTO.
            CreateMap<ProductSaleResponse, ProductSaleDto>();
        }
    }
}
