/*
 * Stores customer product stock lines in bulk. It reads them back either by creation time after a
 * given moment or, through raw SQL against TradeStockReport, by user email and calendar day.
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
    public class TradeStockReportRepository : GenericRepository<TradeCustomerProductStockEntity>, ITradeStockReportRepository
    {
        public TradeStockReportRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeStockReportAsync(IEnumerable <TradeCustomerProductStockEntity>  entity)
        {
            if (entity == null)
            {
                return false;
            }

           // ToList turns the incoming sequence into a list once before the insert. A positive
           // count returns true, and a null sequence returns false earlier.
           var IsSuccess =  await AddAsync(entity.ToList());

            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCustomerProductStockEntity>> GetAllTradeSTockReportsAsync(DateTime? lastUpdatedAt)
        {
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            // DateTime.MinValue replaces a null lastUpdatedAt, so the strict > comparison takes
            // all later rows. A row stamped exactly at the given moment is not included.
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }

        public async Task<IEnumerable<TradeCustomerProductStockEntity>> GetAllTradeSTockReportsByDateAsync(string userEmail, DateTime reportingDateTime)
        {
            // The invariant yyyy-MM-dd text is the same on any device locale and is compared with
            // date(CreatedMobileDatetime), so the time part of reportingDateTime plays no role.
            // The email is bound through ?.
            var query = "SELECT * FROM TradeStockReport WHERE UserEmailAddress = ? AND date(CreatedMobileDatetime) = '" + reportingDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            return await _databaseService.DbContext.QueryAsync<TradeCustomerProductStockEntity>(query, userEmail).ConfigureAwait(false); ;
        }
    }
}
