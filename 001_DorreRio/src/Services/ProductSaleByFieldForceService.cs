/*
 * Turns sale figures for the signed-in user into locally stored records, reads them back, and
 * condenses them into one set of totals. AddOrUpdate maps server responses to entities, stamps
 * each with the current user's email and writes them through the repository.
 * GetProductSaleByFieldForceAsync runs a repository query and maps the rows to DTOs. GenerateTotal
 * sums one user's rows and derives achievement, growth, expected-sale and difference figures
 * through SaleFormulas. The two async methods report any exception to App Center and swallow it,
 * so callers see a silent no-op or a null list instead of an error.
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
using System.Threading.Tasks;

namespace DorreRio.Services
{
    class ProductSaleByFieldForceService
    {
        private readonly ISessionService _sessionService;
        private readonly IProductSaleRepository _productSaleRepository;
        private readonly IMapper _mapper;

        /// <summary>
        /// Dependencies come from AppContainer when the service is constructed rather than through
        /// parameters, so the container has to be able to resolve all three by then.
        /// </summary>
        public ProductSaleByFieldForceService() 
        {
            _sessionService = AppContainer.Resolve<ISessionService>();
            _productSaleRepository = AppContainer.Resolve<IProductSaleRepository>();
            _mapper = AppContainer.Resolve<IMapper>();
        }

        public async Task AddOrUpdate(IEnumerable<ProductSaleResponse> productSale)
        {
            try
            {
                // The whole batch is mapped at once, so every stamped entity is part of the single
                // insert-or-replace call that follows.
                IEnumerable<ProductSaleEntity> mappedProductSale = _mapper.Map<IEnumerable<ProductSaleEntity>>(productSale);
                foreach (ProductSaleEntity item in mappedProductSale)
                {
                    // Whatever address the mapping produced is overwritten with the session
                    // user's, so every stored row belongs to whoever is signed in at save time.
                    item.AppUserEmailAddress = _sessionService.CurrentUser.EmailAddress;
                }
                await _productSaleRepository.InsertReplaceAsync(mappedProductSale);
            }
            catch (Exception ex)
            {
                // An exception from mapping, stamping or writing lands here before the caller sees
                // it. If it happens before the insert, nothing from the batch is stored.
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when the query or mapping throws, so callers must
        /// check for null before using the result.
        /// </summary>
        public async Task<List<ProductSaleDto>> GetProductSaleByFieldForceAsync(GetProductSaleByFieldForceQuery productSaleQuery)
        {
            try
            {
                var mappedProductSale = await _productSaleRepository.GetProductSaleByFieldForceAsync(productSaleQuery);
                return _mapper.Map<IEnumerable<ProductSaleDto>>(mappedProductSale).ToList();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public ProductSaleTotal GenerateTotal(List<ProductSaleDto> pList)
        {
            // A null or empty list gives a default total, and none of the derived ratios below are
            // computed for it.
            if(pList == null || !pList.Any())
            {
                return new ProductSaleTotal();
            }
            // Rows are grouped by user email and only the first group is kept, in list order, so
            // rows for any other address are left out. For example, rows A=5, A=3, B=4 in
            // ActualUnitCurrentMonth give 8. The list is non-empty here, so at least one group
            // exists and total is not null.
            var total = pList.GroupBy(x => x.AppUserEmailAddress).Select(p => new ProductSaleTotal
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
                MtdBonusUnit = p.Sum(x=>x.MtdBonusUnit)
            }).FirstOrDefault();

            // The current month's length comes from the device clock; a 30-day month gives 30. It
            // feeds the expected-sale figures for both units and value.
            int daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);

            // Achievement compares each actual against its target for the same period, for units
            // and value alike.
            total.AchUnitCurrentMonth = SaleFormulas.GetAchievement(total.ActualUnitCurrentMonth, total.TargetUnitCurrentMonth);
            total.AchUnitQuarter = SaleFormulas.GetAchievement(total.ActualUnitQuarter, total.TargetUnitQuarter);
            total.AchUnitYearToDate = SaleFormulas.GetAchievement(total.ActualUnitYearToDate, total.TargetUnitYearToDate);
            total.AchValueCurrentMonth = SaleFormulas.GetAchievement(total.ActualValueCurrentMonth, total.TargetValueCurrentMonth);
            total.AchValueQuarter = SaleFormulas.GetAchievement(total.ActualValueQuarter, total.TargetValueQuarter);
            total.AchValueYearToDate = SaleFormulas.GetAchievement(total.ActualValueYearToDate, total.TargetValueYearToDate);

            // Actuals are cast to double for GetGrowth and compared with the same period last
            // year.
            total.GolyUnitCurrentMonth = SaleFormulas.GetGrowth((double)total.ActualUnitCurrentMonth, total.LastYearUnitCurrentMonth);
            total.GolyUnitQuarter = SaleFormulas.GetGrowth((double)total.ActualUnitQuarter, total.LastYearUnitQuarter);
            total.GolyUnitYearToDate = SaleFormulas.GetGrowth((double)total.ActualUnitYearToDate, total.LastYearUnitYearToDate);
            total.GolyValueCurrentMonth = SaleFormulas.GetGrowth((double)total.ActualValueCurrentMonth, total.LastYearValueCurrentMonth);
            total.GolyValueQuarter = SaleFormulas.GetGrowth((double)total.ActualValueQuarter, total.LastYearValueQuarter);
            total.GolyValueYearToDate = SaleFormulas.GetGrowth((double)total.ActualValueYearToDate, total.LastYearValueYearToDate);

            // Growth over last month: each actual is compared with the last-month figure for the
            // same span, so the quarter and year-to-date actuals use their last-month quarter and
            // year-to-date counterparts.
            total.GolmUnitCurrentMonth = SaleFormulas.GetGrowth((double)total.ActualUnitCurrentMonth, total.ActualUnitLastMonth);
            total.GolmUnitQuarter = SaleFormulas.GetGrowth((double)total.ActualUnitQuarter, total.ActualUnitLastMonthQuarter);
            total.GolmUnitYearToDate = SaleFormulas.GetGrowth((double)total.ActualUnitYearToDate, total.ActualUnitLastMonthYearToDate);
            total.GolmValueCurrentMonth = SaleFormulas.GetGrowth((double)total.ActualValueCurrentMonth, total.ActualValueLastMonth);
            total.GolmValueQuarter = SaleFormulas.GetGrowth((double)total.ActualValueQuarter, total.ActualValueLastMonthQuarter);
            total.GolmValueYearToDate = SaleFormulas.GetGrowth((double)total.ActualValueYearToDate, total.ActualValueLastMonthYearToDate);

            // The month-to-date target is cast to int before the achievement call, which drops any
            // fractional part; 12.7 becomes 12.
            total.MtdActualUnitAchievement = SaleFormulas.GetAchievement(total.ActualUnitCurrentMonth, (int)total.MtdTargetUnit);
            total.MtdActualUnitGrowthOverLastMonth = SaleFormulas.GetGrowth((double)total.ActualUnitCurrentMonth, total.MtdLastMonthUnit);
            total.MtdActualUnitGrowthOverLastYear = SaleFormulas.GetGrowth((double)total.ActualUnitCurrentMonth, total.MtdLastYearUnit);
            // Expected sale takes the month-to-date actual, the month's length and the constant
            // 26. The value figures below pass the same 26, so any change must be made to both.
            total.MtdActualUnitExpected = SaleFormulas.GetExpectedSale(total.ActualUnitCurrentMonth, daysInMonth, 26);
            // Expected-sale achievement repeats those inputs and adds the full-month target.
            total.MtdActualUnitExpectedAchievement = SaleFormulas.GetExpectedSaleAchievement(total.ActualUnitCurrentMonth, daysInMonth, 26, total.TargetUnitCurrentMonth);
            // Difference is taken between this month's actual and last month's actual, not against
            // any target.
            total.MtdActualUnitLastMonthDifference = SaleFormulas.GetDifference(total.ActualUnitCurrentMonth, total.ActualUnitLastMonth);

            // The value block mirrors the unit block step for step, including the int cast on the
            // month-to-date target.
            total.MtdActualValueAchievement = SaleFormulas.GetAchievement(total.ActualValueCurrentMonth, (int)total.MtdTargetValue);
            total.MtdActualValueGrowthOverLastMonth = SaleFormulas.GetGrowth((double)total.ActualValueCurrentMonth, total.MtdLastMonthValue);
            total.MtdActualValueGrowthOverLastYear = SaleFormulas.GetGrowth((double)total.ActualValueCurrentMonth, total.MtdLastYearValue);
            total.MtdActualValueExpected = SaleFormulas.GetExpectedSale(total.ActualValueCurrentMonth, daysInMonth, 26);
            total.MtdActualValueExpectedAchievement = SaleFormulas.GetExpectedSaleAchievement(total.ActualValueCurrentMonth, daysInMonth, 26, total.TargetValueCurrentMonth);
            total.MtdActualValueLastMonthDifference = SaleFormulas.GetDifference(total.ActualValueCurrentMonth, total.ActualValueLastMonth);

            // The returned object holds the summed fields from the grouping plus every derived
            // figure assigned above.
            return total;
        }

        /// <summary>
        /// Maps four level codes to email field names, for example "08" gives "DSMEmail". Any other
        /// code, including null, gives an empty string.
        /// </summary>
        private string GetLevelName(string levelCode)
        {
            switch (levelCode)
            {
                case "07":
                    return "TSOEmail";
                case "08":
                    return "DSMEmail";
                case "09":
                    return "RSMEmail";
                case "13":
                    return "NSMEmail";
            }

            return "";
        }
    }
}
