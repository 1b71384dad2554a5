/*
 * Saves customer call reports one at a time. It reads them back either as the reports created
 * after a given moment or, through raw SQL, as the reports of one user email on one calendar day.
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
    public class TradeCustomerCallReportRepository : GenericRepository<TradeCustomerCallReportEntity>, ITradeCustomerCallReportRepository
    {
        public TradeCustomerCallReportRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCustomerCallReport(TradeCustomerCallReportEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

           // A positive AddAsync result means the row was written; a null entity returns false
           // without a database call.
           var IsSuccess =  await AddAsync(entity);

            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCustomerCallReportEntity>> GetAllTradeCustomerCallReportAsync(DateTime? lastUpdatedAt)
        {
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            // With a null lastUpdatedAt the comparison runs against DateTime.MinValue and takes
            // all later rows. Rows stamped exactly at lastUpdatedAt are not returned.
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }

        public async Task<IEnumerable<TradeCustomerCallReportEntity>> GetAllTradeCustomerCallReportByDateAsync(string email, DateTime callReportDateTime)
        {
            // Invariant-culture yyyy-MM-dd gives the same digits and dashes on any locale. It is
            // compared with date(CreatedMobileDatetime), so a report made at any hour of that day
            // matches. Only the email goes through a bound ? parameter.
            var query = "SELECT * FROM TradeCustomerCallReport WHERE UserEmail = ? AND date(CreatedMobileDatetime) = '" + callReportDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            return await _databaseService.DbContext.QueryAsync<TradeCustomerCallReportEntity>(query, email).ConfigureAwait(false);
        }
    }
}
