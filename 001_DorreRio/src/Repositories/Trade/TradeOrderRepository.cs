/*
 * Saves trade orders as an upsert keyed by Guid. It reads orders either by CreatedAt after a given
 * moment or, through raw SQL, by user email and calendar day.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Trade
{
    public class TradeOrderRepository : GenericRepository<TradeOrderEntity>, ITradeOrderRepository
    {
        public TradeOrderRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
        #region SaveTradeOrder
        public async Task<bool> SaveTradeOrder(IEnumerable<TradeOrderEntity> entity)
        {
            if (entity == null) return false;

            // Starts as false, so an empty sequence runs no writes and returns false.
            bool isSuccess = false;

            // Each entity gets its own lookup and write, and Task.WhenAll starts them all together
            // and waits until every one has finished.
            await Task.WhenAll(entity.Select(async x =>
            {
                //checking if the report is there in local database

                var storedReport = await FirstOrDefaultAsync(r => r.Guid == x.Guid);


               // An existing row keeps all its stored values except OrderQuantity, which is copied
               // from the incoming entity before UpdateAsync. A Guid with no stored row is
               // inserted whole through AddAsync.
               if (storedReport!=null)
                {
                    //update further
                    storedReport.OrderQuantity = x.OrderQuantity;
                    var resultId = await UpdateAsync(storedReport);
                    isSuccess = resultId > 0 ? true : false;
                }
                else
                {
                    //insert in database
                    var resultId = await AddAsync(x);
                    isSuccess = resultId > 0 ? true : false;
                }

            }));

            return isSuccess;
        }
        #endregion

        public async Task<IEnumerable<TradeOrderEntity>> GetAllTradeOrderReportsAsync(DateTime? lastUpdatedAt)
        {
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            // This table is filtered on CreatedAt rather than CreatedMobileDatetime. A null
            // lastUpdatedAt becomes DateTime.MinValue, which takes every later row, and a row
            // exactly at the given moment is excluded.
            return await _entity.Where(r => r.CreatedAt > timestamp).ToListAsync();
        }

        public async Task<IEnumerable<TradeOrderEntity>> GetAllTradeOrderReportsByDateAsync(string userEmail, DateTime tradeOderDateTime)
        {
            // Reads table TradeOrderReport by UserEmailAddress, bound through ?. date(CreatedAt)
            // is compared with the invariant yyyy-MM-dd text, so an order at any time of that day
            // matches.
            var query = "SELECT * FROM TradeOrderReport WHERE UserEmailAddress = ? AND date(CreatedAt) = '" + tradeOderDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            return await _databaseService.DbContext.QueryAsync<TradeOrderEntity>(query, userEmail).ConfigureAwait(false); ;
        }
    }
}
