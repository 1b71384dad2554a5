/*
 * Stores sales rows for the signed-in user, fetches rows through a query tagged with that user's
 * email, and rolls a list of rows into one total with derived ratios. Incoming ProductSaleResponse
 * rows are mapped to entities, stamped with the current user's email and written through the
 * repository. GetList fills a ProductSaleQuery from the session and a level code, runs it against
 * the repository and maps the result to ProductSaleDto. GenerateTotal takes such a list, sums its
 * columns and passes the sums to SaleFormulas. AddOrUpdate and GetList report exceptions to App
 * Center and swallow them, so callers never see an error.
 */
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace DorreRio.Services
{
    internal class ProductSaleServices
    {
        private readonly ISessionService _sessionService;
        private readonly IProductSaleRepository _productSaleRepository;
        private readonly IMapper _mapper;

        /// <summary>
        /// Dependencies come from the AppContainer service locator, so they must be registered
        /// before this class is constructed.
        /// </summary>
        public ProductSaleServices()
        {
            _sessionService = AppContainer.Resolve<ISessionService>();
            _productSaleRepository = AppContainer.Resolve<IProductSaleRepository>();
            _mapper = AppContainer.Resolve<IMapper>();
        }

        public async Task AddOrUpdate(IEnumerable<ProductSaleResponse> productSale)
        {
            try
            {
                // AutoMapper returns a materialized collection for an IEnumerable destination, so
                // the loop below changes the same objects that the repository later receives.
                var productSaleEntity = _mapper.Map<IEnumerable<ProductSaleEntity>>(productSale);

                foreach (var item in productSaleEntity)
                {
                    // If the session has no current user, this throws; the catch below absorbs it
                    // and nothing is written.
                    item.AppUserEmailAddress = _sessionService.CurrentUser.EmailAddress;
                }

                await _productSaleRepository.InsertReplaceAsync(productSaleEntity);
            }
            catch (Exception e)
            {
                // The exception is only reported and the caller's await completes normally, so a
                // failed write looks the same as a successful one.
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Fills the caller's query object in place, so its AppUserEmailAddress, EmailColumnName
        /// and GroupBy are overwritten on every call; groupBy defaults to the ProductEntity.Name
        /// property name.
        /// </summary>
        public async Task<List<ProductSaleDto>> GetList(ProductSaleQuery productSaleQuery, string groupBy = nameof(ProductEntity.Name))
        {
            try
            {
                productSaleQuery.AppUserEmailAddress = _sessionService.CurrentUser.EmailAddress;
                // The level code picks which email property name goes into the query; see
                // GetLevelName.
                productSaleQuery.EmailColumnName = GetLevelName(productSaleQuery.LevelCode);
                productSaleQuery.GroupBy = groupBy;


                var result = await _productSaleRepository.GetProductSaleAsync(productSaleQuery);
                return _mapper.Map<IEnumerable<ProductSaleDto>>(result).ToList();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            // This line is reached only after an exception, so the result is null; GenerateTotal
            // accepts null and returns an empty total.
            return default;
        }

        /// <summary>
        /// totalDays and monthDays are used only by the expected-sale formulas; they are passed on
        /// to SaleFormulas in the order monthDays, totalDays.
        /// </summary>
        public ProductSaleTotal GenerateTotal(List<ProductSaleDto> pList, int totalDays, int monthDays)
        {
            // Null or empty input yields a total with default field values, and none of the ratio
            // fields below are computed for it.
            if (pList is null || !pList.Any())
            {
                return new ProductSaleTotal();
            }

            // Rows are grouped by AppUserEmailAddress, and FirstOrDefault keeps only the first
            // group, which in LINQ to Objects is the key of the first row; rows with any other
            // address add nothing. Example: rows keyed A (5 units), B (3), A (2) give
            // ActualUnitCurrentMonth 7.
            var data = pList.GroupBy(x => x.AppUserEmailAddress)
                .Select(p => new ProductSaleTotal
                {
                    ActualUnitCurrentMonth = p.Sum(x => x.ActualUnitCurrentMonth),
                    ActualUnitQuarter = p.Sum(x => x.ActualUnitQuarter),
                    ActualUnitYearToDate = p.Sum(x => x.ActualUnitYearToDate),
                    ActualValueCurrentMonth = p.Sum(x => x.ActualValueCurrentMonth),
                    ActualValueQuarter = p.Sum(x => x.ActualValueQuarter),
                    ActualValueYearToDate = p.Sum(x => x.ActualValueYearToDate),
                    TargetUnitCurrentMonth = p.Sum(x => x.TargetUnitCurrentMonth),
                    TargetUnitQuarter = p.Sum(x => x.TargetUnitQuarter),
                    TargetUnitYearToDate = p.Sum(x => x.TargetUnitYearToDate),
                    TargetValueCurrentMonth = p.Sum(x => x.TargetValueCurrentMonth),
                    TargetValueQuarter = p.Sum(x => x.TargetValueQuarter),
                    TargetValueYearToDate = p.Sum(x => x.TargetValueYearToDate),
                    LastYearUnitCurrentMonth = p.Sum(x => x.LastYearUnitCurrentMonth),
                    LastYearUnitQuarter = p.Sum(x => x.LastYearUnitQuarter),
                    LastYearUnitYearToDate = p.Sum(x => x.LastYearUnitYearToDate),
                    LastYearValueCurrentMonth = p.Sum(x => x.LastYearValueCurrentMonth),
                    LastYearValueQuarter = p.Sum(x => x.LastYearValueQuarter),
                    LastYearValueYearToDate = p.Sum(x => x.LastYearValueYearToDate),

                    ActualUnitLastMonth = p.Sum(x => x.ActualUnitLastMonth),
                    ActualUnitLastMonthQuarter = p.Sum(x => x.ActualUnitLastMonthQuarter),
                    ActualUnitLastMonthYearToDate = p.Sum(x => x.ActualUnitLastMonthYearToDate),

                    ActualValueLastMonth = p.Sum(x => x.ActualValueLastMonth),
                    ActualValueLastMonthQuarter = p.Sum(x => x.ActualValueLastMonthQuarter),
                    ActualValueLastMonthYearToDate = p.Sum(x => x.ActualValueLastMonthYearToDate),

                    MtdTargetUnit = p.Sum(x => x.MtdTargetUnit),
                    MtdLastMonthUnit = p.Sum(x => x.MtdLastMonthUnit),
                    MtdLastYearUnit = p.Sum(x => x.MtdLastYearUnit),
                    MtdTargetValue = p.Sum(x => x.MtdTargetValue),
                    MtdLastMonthValue = p.Sum(x => x.MtdLastMonthValue),
                    MtdLastYearValue = p.Sum(x => x.MtdLastYearValue),
                    MtdDiscountValue = p.Sum(x => x.MtdDiscountValue),
                    MtdBonusUnit = p.Sum(x => x.MtdBonusUnit),

                    SecondLastMonthActualUnit = p.Sum(x => x.SecondLastMonthActualUnit),
                    ThirdLastMonthActualUnit = p.Sum(x => x.ThirdLastMonthActualUnit),

                    SecondLastMonthActualValue = p.Sum(x => x.SecondLastMonthActualValue),
                    ThirdLastMonthActualValue = p.Sum(x => x.ThirdLastMonthActualValue),
                }).FirstOrDefault();


            // Each achievement field pairs an actual sum with the target sum for the same period
            // and measure.
            data.AchUnitCurrentMonth = SaleFormulas.GetAchievement(data.ActualUnitCurrentMonth, data.TargetUnitCurrentMonth);
            data.AchUnitQuarter = SaleFormulas.GetAchievement(data.ActualUnitQuarter, data.TargetUnitQuarter);
            data.AchUnitYearToDate = SaleFormulas.GetAchievement(data.ActualUnitYearToDate, data.TargetUnitYearToDate);
            data.AchValueCurrentMonth = SaleFormulas.GetAchievement(data.ActualValueCurrentMonth, data.TargetValueCurrentMonth);
            data.AchValueQuarter = SaleFormulas.GetAchievement(data.ActualValueQuarter, data.TargetValueQuarter);
            data.AchValueYearToDate = SaleFormulas.GetAchievement(data.ActualValueYearToDate, data.TargetValueYearToDate);

            // These growth fields compare each actual sum with the LastYear sum of the same
            // period.
            data.GolyUnitCurrentMonth = SaleFormulas.GetGrowth(data.ActualUnitCurrentMonth, data.LastYearUnitCurrentMonth);
            data.GolyUnitQuarter = SaleFormulas.GetGrowth(data.ActualUnitQuarter, data.LastYearUnitQuarter);
            data.GolyUnitYearToDate = SaleFormulas.GetGrowth(data.ActualUnitYearToDate, data.LastYearUnitYearToDate);
            data.GolyValueCurrentMonth = SaleFormulas.GetGrowth(data.ActualValueCurrentMonth, data.LastYearValueCurrentMonth);
            data.GolyValueQuarter = SaleFormulas.GetGrowth(data.ActualValueQuarter, data.LastYearValueQuarter);
            data.GolyValueYearToDate = SaleFormulas.GetGrowth(data.ActualValueYearToDate, data.LastYearValueYearToDate);


            // These growth fields compare against the ActualLastMonth sums instead of last year's.
            data.GolmUnitCurrentMonth = SaleFormulas.GetGrowth(data.ActualUnitCurrentMonth, data.ActualUnitLastMonth);
            data.GolmUnitQuarter = SaleFormulas.GetGrowth(data.ActualUnitQuarter, data.ActualUnitLastMonthQuarter);
            data.GolmUnitYearToDate = SaleFormulas.GetGrowth(data.ActualUnitYearToDate, data.ActualUnitLastMonthYearToDate);
            data.GolmValueCurrentMonth = SaleFormulas.GetGrowth(data.ActualValueCurrentMonth, data.ActualValueLastMonth);
            data.GolmValueQuarter = SaleFormulas.GetGrowth(data.ActualValueQuarter, data.ActualValueLastMonthQuarter);
            data.GolmValueYearToDate = SaleFormulas.GetGrowth(data.ActualValueYearToDate, data.ActualValueLastMonthYearToDate);

            // If the target has a fraction, the Int32 cast truncates it toward zero (12.7 becomes
            // 12), while the difference lines below round instead.
            data.MtdActualUnitAchievement = SaleFormulas.GetAchievement(data.ActualUnitCurrentMonth, (Int32)data.MtdTargetUnit);
            data.MtdActualUnitGrowthOverLastMonth = SaleFormulas.GetGrowth(data.ActualUnitCurrentMonth, data.MtdLastMonthUnit);
            data.MtdActualUnitGrowthOverLastYear = SaleFormulas.GetGrowth(data.ActualUnitCurrentMonth, data.MtdLastYearUnit);

            // The expected sale projects the current-month actual from monthDays and totalDays;
            // the next line also compares that projection with the month target.
            data.MtdActualUnitExpected = SaleFormulas.GetExpectedSale(data.ActualUnitCurrentMonth, monthDays, totalDays);
            data.MtdActualUnitExpectedAchievement = SaleFormulas.GetExpectedSaleAchievement(data.ActualUnitCurrentMonth, monthDays, totalDays, data.TargetUnitCurrentMonth);
            // Math.Round uses banker's rounding by default, so 12.5 becomes 12 and 13.5 becomes 14
            // before the difference is taken.
            data.MtdActualUnitLastMonthDifference = SaleFormulas.GetDifference(data.ActualUnitCurrentMonth, (Int32)Math.Round(data.MtdLastMonthUnit));

            data.MtdActualValueAchievement = SaleFormulas.GetAchievement(data.ActualValueCurrentMonth, (Int32)data.MtdTargetValue);
            data.MtdActualValueGrowthOverLastMonth = SaleFormulas.GetGrowth(data.ActualValueCurrentMonth, data.MtdLastMonthValue);
            data.MtdActualValueGrowthOverLastYear = SaleFormulas.GetGrowth(data.ActualValueCurrentMonth, data.MtdLastYearValue);

            data.MtdActualValueExpected = SaleFormulas.GetExpectedSale(data.ActualValueCurrentMonth, monthDays, totalDays);
            data.MtdActualValueExpectedAchievement = SaleFormulas.GetExpectedSaleAchievement(data.ActualValueCurrentMonth, monthDays, totalDays, data.TargetValueCurrentMonth);
            data.MtdActualValueLastMonthDifference = SaleFormulas.GetDifference(data.ActualValueCurrentMonth, (Int32)Math.Round(data.MtdLastMonthValue));

            return data;
        }

        /// <summary>
        /// Maps a level code to a ProductSaleDto email property name, which GetList stores as the
        /// query's EmailColumnName.
        /// </summary>
        private string GetLevelName(string levelCode)
        {
            switch (levelCode)
            {
                case "07":
                    return nameof(ProductSaleDto.TSOEmail);
                case "08":
                    return nameof(ProductSaleDto.DSMEmail);
                case "09":
                    return nameof(ProductSaleDto.RSMEmail);
                case "13":
                    return nameof(ProductSaleDto.NSMEmail);
                default:
                    // Any other code, including null, yields an empty string.
                    return "";
            }
        }
    }
}
