/*
 * Lists trade orders and the days that have orders for one field-force email. It combines a synced
 * analytic table with a local unsynced trade table, and joins both to the products table to get
 * the product name. Unsynced rows whose Guid exists anywhere in the analytic table are skipped, so
 * a synced order is not listed twice. The per-day query tags rows with IsSync 1 or 0 and aliases
 * the synced timestamp to CreatedAt, so both sources fill the same property.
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
    public class AnalyticTradeOrderRepository : GenericRepository<AnalyticTradeOrderEntity>, IAnalyticTradeOrderRepository
    {
        private const string tableName = "AnalyticTradeOrder";
        private const string tableNameUnSync = "TradeOrderReport";
        private const string tableNameProduct = "products";
        private const string createdAtColumn = "CreatedMobileDatetime";
        /// <summary>
        /// The unsynced table keeps its timestamp in CreatedAt rather than CreatedMobileDatetime,
        /// so its date filters use this column.
        /// </summary>
        private const string unSyncCreatedAtColumn = "CreatedAt";
        private const string fieldForceEmailColumn = "FieldForceEmailAddress";
        public AnalyticTradeOrderRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
        /// <summary>
        /// Both queries use an inner join with products on ProductCode. An order whose product code
        /// has no products row is therefore left out of the result.
        /// </summary>
        public async Task<IEnumerable<AnalyticTradeOrderDto>> GetTradeOrderByDate(string fieldForceEmailAddress, DateTime selectedDate)
        {
            // Aliasing CreatedMobileDatetime as CreatedAt lets synced rows populate the same
            // CreatedAt property that unsynced rows fill from their own column.
            var syncData = await _databaseService.DbContext.QueryAsync<AnalyticTradeOrderDto>
            (
                $"SELECT {tableName}.*,{tableNameProduct}.Name as ProductName,{tableName}.CreatedMobileDatetime as CreatedAt,1 as IsSync " +
                $"FROM AnalyticTradeOrder ,products  " +
                $" WHERE FieldForceEmailAddress = ? " +
                $"AND AnalyticTradeOrder.ProductCode = products.ProductCode " +
                $"AND strftime('%Y-%m-%d', {tableName}.{createdAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                $"ORDER BY {tableName}.{createdAtColumn} DESC",
                fieldForceEmailAddress
            ).ConfigureAwait(true);

            // Unlike the call-report repositories, the Guid exclusion here checks the whole
            // analytic table, not only the selected day. An order synced under any date is
            // therefore never shown again as unsynced.
            var unSyncData = await _databaseService.DbContext.QueryAsync<AnalyticTradeOrderDto>
            (
                $"SELECT {tableNameUnSync}.*,{tableNameProduct}.Name as ProductName,0 as IsSync " +
                $"FROM TradeOrderReport ,products  " +
                $" WHERE UserEmailAddress = ? " +
                $"AND TradeOrderReport.ProductCode = products.ProductCode " +
                $"AND strftime('%Y-%m-%d', {tableNameUnSync}.{unSyncCreatedAtColumn}) = '{selectedDate:yyyy-MM-dd}' " +
                $"AND TradeOrderReport.Guid Not in (select distinct Guid from AnalyticTradeOrder ) " +
                $"ORDER BY TradeOrderReport.CreatedAt DESC",
                fieldForceEmailAddress
            ).ConfigureAwait(true);


            // Synced rows come first, then unsynced rows, each newest first, with no further
            // de-duplication step.
            return syncData.Union(unSyncData);
        }

        /// <summary>
        /// The days come back as "yyyy-MM-dd 00:00:00" strings. DISTINCT collapses repeated days
        /// within each table, and unsynced orders that already exist in the analytic table are
        /// excluded before their day is counted.
        /// </summary>
        public async Task<IEnumerable<DateList>> GetTradeOrderDistinctDate(string fieldForceEmail)
        {
            var syncData = await _databaseService.DbContext.QueryAsync<DateList>(
               $"SELECT Distinct strftime('%Y-%m-%d', CreatedMobileDatetime) || ' 00:00:00' AS DateTime " +
               $"FROM {tableName}  " +
               $"  WHERE FieldForceEmailAddress = ? " +
               $"ORDER BY {tableName}.{"CreatedMobileDatetime"} DESC",
               fieldForceEmail
               ).ConfigureAwait(false);



            var unSyncData = await _databaseService.DbContext.QueryAsync<DateList>(
$"SELECT Distinct strftime('%Y-%m-%d', CreatedAt) || ' 00:00:00' AS DateTime " +
$"FROM {tableNameUnSync}  " +
$"  WHERE UserEmailAddress = ? " +
        $"AND TradeOrderReport.Guid Not in (select distinct Guid from AnalyticTradeOrder ) " +

$"ORDER BY {tableNameUnSync}.CreatedAt DESC",
fieldForceEmail
).ConfigureAwait(false);
            var gettAll = syncData.Union(unSyncData);
            // Each entry is tagged as a date and ordered newest first. The fixed-width day prefix
            // makes text order match calendar order.
            return gettAll.Select(x => { x.DateListType = DateListType.Date; return x; }).OrderByDescending(x => x.DateTime).ToList().OrderByDescending(x => x.DateTime);
        }
    }
}
