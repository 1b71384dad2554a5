/*
 * Reads stock reports for one field-force email from a synced analytic table and an unsynced local
 * trade table. It produces three views: a list of report days, the customers visited on a day, and
 * per-product rows for a day joined to the products table for names. The day list and the product
 * rows merge both tables. The customer list reads only the synced table. Every date comparison
 * uses the yyyy-MM-dd part of the timestamp, so time of day is ignored.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Analytics.Trade
{
    public class AnalyticTradeStockReportRepository : GenericRepository<AnalyticTradeStockReportEntity>, IAnalyticTradeStockReportRepository
    {
        private const string tableName = "AnalyticStockReport";
        private const string tableNameProduct = "products";
        private const string createdAtColumn = "CreatedMobileDatetime";
        private const string fieldForceEmailColumn = "FieldForceEmailAddress";
        public AnalyticTradeStockReportRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        /// <summary>
        /// No DISTINCT is used here, but GROUP BY on the day expression still gives one row per day
        /// within each table. For example, three stock entries taken on one day produce a single
        /// "yyyy-MM-dd 00:00:00" value.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetStockReportDistinctDate(string fieldForceEmail)
        {
            var syncData = await _databaseService.DbContext.QueryAsync<DateList>(
                $"SELECT strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
                $"FROM {tableName} " +
                $"WHERE FieldForceEmailAddress = ? " +
                $"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
                fieldForceEmail
                ).ConfigureAwait(false);


            // The unsynced table filters on UserEmailAddress instead of FieldForceEmailAddress.
            // Unlike the product query, it does not exclude already-synced reports, so a day
            // present in both tables is removed by the loop below.
            var unSyncData = await _databaseService.DbContext.QueryAsync<DateList>(
              $"SELECT strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
              $"FROM TradeStockReport " +
              $"WHERE UserEmailAddress = ? " +
              $"GROUP BY strftime('%Y-%m-%d', CreatedMobileDatetime) ORDER BY CreatedMobileDatetime DESC",
              fieldForceEmail
              ).ConfigureAwait(false);
            var gettAll = syncData.Union(unSyncData).Distinct();

            var result = new List<DateList>();
            foreach (var item in gettAll)
            {
                // Keeps only the first object seen for each DateTime value, so each day appears
                // once.
                if (result.Where(x => x.DateTime == item.DateTime).Count() == 0)
                {
                    result.Add(item);
                }
            }

            // Tags each entry as a date and sorts newest first.
            return result.Select(x => { x.DateListType = DateListType.Date; return x; }).OrderByDescending(x => x.DateTime).ToList();
        }

        /// <summary>
        /// Only synced reports are listed here. DISTINCT over the Guid, customer, time and position
        /// columns folds the several product rows of one report into a single customer entry.
        /// </summary>
        public async Task<IEnumerable<AnalyticStockReportCustomerDto>> GetStockReportCustomerByDate(string fieldForceEmailAddress, DateTime selectedDate)
        {
            try
            {
                return await _databaseService.DbContext.QueryAsync<AnalyticStockReportCustomerDto>
                (
                    $"SELECT Distinct Guid as StockReportGuid, CustomerCode,CustomerName,CreatedAt,Latitude,Longitude FROM AnalyticStockReport  " +
                    $"WHERE FieldForceEmailAddress = ? " +
                    $"AND strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"ORDER BY CreatedMobileDatetime DESC",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<IEnumerable<AnalyticStockReportProductDto>> GetStockReportCustomerProductByDate(string fieldForceEmailAddress, DateTime selectedDate)
        {
            try
            {
                // Every analytic column plus the product name, tagged IsSync 1 and ordered by
                // product name. Rows without a matching products row are dropped by the join.
                var syncData = await _databaseService.DbContext.QueryAsync<AnalyticStockReportProductDto>
                (
                    $"SELECT AnalyticStockReport.*,products.Name as ProductName ,1 IsSync " +
                    $"FROM AnalyticStockReport ,products " +
                    $"WHERE AnalyticStockReport.FieldForceEmailAddress = ? " +
                    $"AND AnalyticStockReport.ProductCode = products.ProductCode " +
                    $"AND strftime('%Y-%m-%d', {tableName}.{createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"ORDER BY products.Name",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);

                // Trade columns are aliased onto the DTO property names, for example ExpiredItems
                // to ExpiredQuantity, Remarks to FeedBack and BatchNumber to BatchNo, and the rows
                // are tagged IsSync 0. The NOT IN subquery only checks analytic Guids on the
                // selected day.
                var unSyncData = await _databaseService.DbContext.QueryAsync<AnalyticStockReportProductDto>
                (
                    $"SELECT a.CustomerCode as CustomerCode,a.CustomerName as CustomerName,a.ProductCode as ProductCode,a.InStock as InStock, a.ExpiredItems as ExpiredQuantity, a.NearExpiry as NearExpiry, a.BatchNumber as BatchNo, a.Gimmicks as Gimmicks, a.Remarks as FeedBack, a.ShelvePlacement as ShelvePlacement, a.RXStatus as RxStatus, a.RXRemarks as RxRemarks, products.Name as ProductName ,0 IsSync " +
                    $"FROM TradeStockReport a ,products " +
                    $"WHERE a.UserEmailAddress = ? " +
                    $"AND a.StockReportGuid NOT IN (select Guid from AnalyticStockReport  " +
                    $"      where strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' ) " +
                    $"AND a.ProductCode = products.ProductCode " +
                    $"AND strftime('%Y-%m-%d', {createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                    $"ORDER BY products.Name",
                    fieldForceEmailAddress
                ).ConfigureAwait(true);

                // The synced product rows come first, then the unsynced ones, each sorted by
                // product name, with no merged re-sort.
                return syncData.Union(unSyncData);
            }
            catch (Exception)
            {
                // Rethrows unchanged, preserving the stack trace for the caller.
                throw;
            }
        }
    }
}
