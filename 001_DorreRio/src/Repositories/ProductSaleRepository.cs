/*
 * Stores synced product sales and aggregates them for the analytics reports with raw SQL over the
 * local ProductSale and products tables. InsertReplaceAsync writes rows through SQLUtils, and the
 * two read methods sum the same set of unit, value, target, last-year and month-to-date columns.
 * GetProductSaleAsync groups by a product column the caller names. GetProductSaleByFieldForceAsync
 * groups per territory email and labels each row with the field force name. Both read methods
 * report any exception to App Center Crashes and return null.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class ProductSaleRepository : GenericRepository<ProductSaleEntity>, IProductSaleRepository
    {
        public ProductSaleRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        /// <summary>
        /// Passes the whole batch to SQLUtils on the shared connection and returns the count that
        /// helper reports.
        /// </summary>
        public async Task<int> InsertReplaceAsync(IEnumerable<ProductSaleEntity> entities)
        {
            return await SQLUtils.InsertReplaceAsync(_databaseService.DbContext, entities);
        }

        /// <summary>
        /// The query object supplies the column names spliced into the SQL (GroupBy,
        /// EmailColumnName) and the two bound values (EmailAddress, AppUserEmailAddress).
        /// </summary>
        public async Task<IEnumerable<ProductSaleEntity>> GetProductSaleAsync(ProductSaleQuery productSaleQuery)
        {
            try
            {
                // prd.GroupBy is both selected as ProductName and used as a group key, so products
                // sharing that value are summed into one row. TotalDays and MonthDays are also
                // group keys, so differing values split a product into separate rows. The
                // prd.IsActive = 1 condition drops sales whose ProductId has no matching product,
                // even though the join is a LEFT JOIN. The two ? values bind in order:
                // EmailAddress against the column named by EmailColumnName, then
                // AppUserEmailAddress.
                return await _databaseService.DbContext.QueryAsync<ProductSaleEntity>("SELECT " +
                                                                        "prdsale.TotalDays,prdsale.MonthDays, prd." + productSaleQuery.GroupBy + " ProductName, prdsale.AppUserEmailAddress, " +
                                                                        "SUM(prdsale.ActualUnitCurrentMonth) AS ActualUnitCurrentMonth, " +
                                                                        "SUM(prdsale.ActualUnitLastMonth) AS ActualUnitLastMonth, " +
                                                                        "SUM(prdsale.ActualUnitQuarter) AS ActualUnitQuarter, " +
                                                                        "SUM(prdsale.ActualUnitLastMonthQuarter) AS ActualUnitLastMonthQuarter, " +
                                                                        "SUM(prdsale.ActualUnitYearToDate) AS ActualUnitYearToDate, " +
                                                                        "SUM(prdsale.ActualUnitLastMonthYearToDate) AS ActualUnitLastMonthYearToDate, " +
                                                                        "SUM(prdsale.ActualValueCurrentMonth) AS ActualValueCurrentMonth, " +
                                                                        "SUM(prdsale.ActualValueLastMonth) AS ActualValueLastMonth, " +
                                                                        "SUM(prdsale.ActualValueQuarter) AS ActualValueQuarter, " +
                                                                        "SUM(prdsale.ActualValueLastMonthQuarter) AS ActualValueLastMonthQuarter, " +
                                                                        "SUM(prdsale.ActualValueYearToDate) AS ActualValueYearToDate, " +
                                                                        "SUM(prdsale.ActualValueLastMonthYearToDate) AS ActualValueLastMonthYearToDate, " +
                                                                        "SUM(prdsale.TargetUnitCurrentMonth) AS TargetUnitCurrentMonth, " +
                                                                        "SUM(prdsale.TargetUnitQuarter) AS TargetUnitQuarter, " +
                                                                        "SUM(prdsale.TargetUnitYearToDate) AS TargetUnitYearToDate, " +
                                                                        "SUM(prdsale.TargetValueCurrentMonth) AS TargetValueCurrentMonth, " +
                                                                        "SUM(prdsale.TargetValueQuarter) AS TargetValueQuarter, " +
                                                                        "SUM(prdsale.TargetValueYearToDate) AS TargetValueYearToDate, " +
                                                                        "SUM(prdsale.LastYearUnitCurrentMonth) AS LastYearUnitCurrentMonth, " +
                                                                        "SUM(prdsale.LastYearUnitQuarter) AS LastYearUnitQuarter, " +
                                                                         "SUM(prdsale.LastYearUnitYearToDate) AS LastYearUnitYearToDate, " +
                                                                         "SUM(prdsale.LastYearValueCurrentMonth) AS LastYearValueCurrentMonth, " +
                                                                         "SUM(prdsale.LastYearValueQuarter) AS LastYearValueQuarter, " +
                                                                         "SUM(prdsale.LastYearValueYearToDate) AS LastYearValueYearToDate, " +
                                                                         "SUM(prdsale.SecondLastMonthActualUnit) AS SecondLastMonthActualUnit, " +
                                                                         "SUM(prdsale.SecondLastMonthActualValue) AS SecondLastMonthActualValue, " +
                                                                         "SUM(prdsale.ThirdLastMonthActualUnit) AS ThirdLastMonthActualUnit, " +
                                                                         "SUM(prdsale.ThirdLastMonthActualValue) AS ThirdLastMonthActualValue, " +
                                                                         "SUM(prdsale.LastClosingDayUnit) AS LastClosingDayUnit, " +
                                                                         "SUM(prdsale.LastClosingDayValue) AS LastClosingDayValue, " +
                                                                         "SUM(prdsale.MtdTargetUnit) AS MtdTargetUnit, " +
                                                                         "SUM(prdsale.MtdLastMonthUnit) AS MtdLastMonthUnit, " +
                                                                         "SUM(prdsale.MtdLastYearUnit) AS MtdLastYearUnit, " +
                                                                         "SUM(prdsale.MtdBonusUnit) AS MtdBonusUnit, " +
                                                                         "SUM(prdsale.MtdTargetValue) AS MtdTargetValue, " +
                                                                         "SUM(prdsale.MtdLastMonthValue) AS MtdLastMonthValue, " +
                                                                         "SUM(prdsale.MtdLastYearValue) AS MtdLastYearValue, " +
                                                                         "SUM(prdsale.MtdBonusValue) AS MtdBonusValue, " +
                                                                         "SUM(prdsale.MtdDiscountValue) AS MtdDiscountValue " +
                                        "FROM ProductSale prdsale " +
                                        "LEFT JOIN products prd ON prd.ProductCode = prdsale.ProductId " +
                                        "WHERE prdsale." + productSaleQuery.EmailColumnName + " = ? AND prdsale.AppUserEmailAddress = ? AND prd.IsActive = 1 GROUP BY prdsale.TotalDays,prdsale.MonthDays, prd." + productSaleQuery.GroupBy + " , prdsale.AppUserEmailAddress ORDER BY prd.Name",
                                        productSaleQuery.EmailAddress, productSaleQuery.AppUserEmailAddress).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // The error is only reported, so execution falls through to the null return.
                Crashes.TrackError(ex);
            }
            // Reached only after an exception; a successful query returns inside the try.
            return null;
        }

        /// <summary>
        /// Aggregates sales of the given product codes per territory email for one app user, so
        /// each row is one field force rather than one product.
        /// </summary>
        public async Task<IEnumerable<ProductSaleEntity>> GetProductSaleByFieldForceAsync(GetProductSaleByFieldForceQuery productSaleQuery)
        {
            try
            {
                // Builds one placeholder per product code, so three codes give "?, ?, ?", and the
                // codes stay bound parameters instead of being inlined.
                var products = string.Join(", ", productSaleQuery.ProductCodes.Select(x => "?"));
                // Sales rows are tied to active products by ProductId = prd.ProductCode in the
                // WHERE clause. The left join to FieldForce places the field force name in the
                // ProductName column, which is null when no FieldForce row matches TSOEmail.
                // AppUserEmailAddress is selected without being grouped, but the WHERE clause
                // fixes it to one value, so every group reports the same address.
                var sql = "SELECT " +
                        "ff.FieldForceName AS ProductName, prdsale.AppUserEmailAddress, " +
                        "SUM(prdsale.ActualUnitCurrentMonth) AS ActualUnitCurrentMonth, " +
                        "SUM(prdsale.ActualUnitLastMonth) AS ActualUnitLastMonth, " +
                        "SUM(prdsale.ActualUnitQuarter) AS ActualUnitQuarter, " +
                        "SUM(prdsale.ActualUnitLastMonthQuarter) AS ActualUnitLastMonthQuarter, " +
                        "SUM(prdsale.ActualUnitYearToDate) AS ActualUnitYearToDate, " +
                        "SUM(prdsale.ActualUnitLastMonthYearToDate) AS ActualUnitLastMonthYearToDate, " +
                        "SUM(prdsale.ActualValueCurrentMonth) AS ActualValueCurrentMonth, " +
                        "SUM(prdsale.ActualValueLastMonth) AS ActualValueLastMonth, " +
                        "SUM(prdsale.ActualValueQuarter) AS ActualValueQuarter, " +
                        "SUM(prdsale.ActualValueLastMonthQuarter) AS ActualValueLastMonthQuarter, " +
                        "SUM(prdsale.ActualValueYearToDate) AS ActualValueYearToDate, " +
                        "SUM(prdsale.ActualValueLastMonthYearToDate) AS ActualValueLastMonthYearToDate, " +
                        "SUM(prdsale.TargetUnitCurrentMonth) AS TargetUnitCurrentMonth, " +
                        "SUM(prdsale.TargetUnitQuarter) AS TargetUnitQuarter, " +
                        "SUM(prdsale.TargetUnitYearToDate) AS TargetUnitYearToDate, " +
                        "SUM(prdsale.TargetValueCurrentMonth) AS TargetValueCurrentMonth, " +
                        "SUM(prdsale.TargetValueQuarter) AS TargetValueQuarter, " +
                        "SUM(prdsale.TargetValueYearToDate) AS TargetValueYearToDate, " +
                        "SUM(prdsale.LastYearUnitCurrentMonth) AS LastYearUnitCurrentMonth, " +
                        "SUM(prdsale.LastYearUnitQuarter) AS LastYearUnitQuarter, " +
                        "SUM(prdsale.LastYearUnitYearToDate) AS LastYearUnitYearToDate, " +
                        "SUM(prdsale.LastYearValueCurrentMonth) AS LastYearValueCurrentMonth, " +
                        "SUM(prdsale.LastYearValueQuarter) AS LastYearValueQuarter, " +
                        "SUM(prdsale.LastYearValueYearToDate) AS LastYearValueYearToDate, " +
                        "SUM(prdsale.SecondLastMonthActualUnit) AS SecondLastMonthActualUnit, " +
                        "SUM(prdsale.SecondLastMonthActualValue) AS SecondLastMonthActualValue, " +
                        "SUM(prdsale.ThirdLastMonthActualUnit) AS ThirdLastMonthActualUnit, " +
                        "SUM(prdsale.ThirdLastMonthActualValue) AS ThirdLastMonthActualValue, " +
                        "SUM(prdsale.LastClosingDayUnit) AS LastClosingDayUnit, " +
                        "SUM(prdsale.LastClosingDayValue) AS LastClosingDayValue, " +
                        "SUM(prdsale.MtdTargetUnit) AS MtdTargetUnit, " +
                        "SUM(prdsale.MtdLastMonthUnit) AS MtdLastMonthUnit, " +
                        "SUM(prdsale.MtdLastYearUnit) AS MtdLastYearUnit, " +
                        "SUM(prdsale.MtdBonusUnit) AS MtdBonusUnit, " +
                        "SUM(prdsale.MtdTargetValue) AS MtdTargetValue, " +
                        "SUM(prdsale.MtdLastMonthValue) AS MtdLastMonthValue, " +
                        "SUM(prdsale.MtdLastYearValue) AS MtdLastYearValue, " +
                        "SUM(prdsale.MtdBonusValue) AS MtdBonusValue, " +
                        "SUM(prdsale.MtdDiscountValue) AS MtdDiscountValue " +
                        "FROM ProductSale prdsale, products prd " +
                        "LEFT JOIN FieldForce ff ON ff.EmailAddress = prdsale.TSOEmail " +
                        $"WHERE prdsale.ProductId IN ({products}) AND prdsale.AppUserEmailAddress = ? AND prdsale.ProductId = prd.ProductCode AND prd.IsActive = 1 GROUP BY prdsale.TSOEmail " +
                        "ORDER BY prdsale.TSOEmail";
                // Parameters must follow placeholder order: the product codes for the IN list
                // first, then the app user email for the final ?. For example, codes A and B with
                // user E give [A, B, E]. Cast to object builds the object array QueryAsync takes.
                var args = productSaleQuery.ProductCodes.Cast<object>().Append(productSaleQuery.AppUserEmailAddress).ToArray();
                // The aggregated rows are mapped back onto ProductSaleEntity by the column aliases
                // in the SQL.
                return await _databaseService.DbContext.QueryAsync<ProductSaleEntity>(sql, args).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // The failure is reported to Crashes and swallowed, so callers see only a null
                // result.
                Crashes.TrackError(ex);
            }
            return null;
        }
    }
}
