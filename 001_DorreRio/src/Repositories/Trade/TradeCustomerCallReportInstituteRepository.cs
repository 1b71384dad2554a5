/*
 * Saves institute call reports and reads them back in two ways. One fetch takes the reports
 * created after a given moment; the other uses raw SQL to take the reports of one user email on
 * one calendar day.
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
    public class TradeCustomerCallReportInstituteRepository : GenericRepository<TradeCustomerCallReportInstituteEntity>, ITradeCustomerCallReportInstituteRepository
    {
        public TradeCustomerCallReportInstituteRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCustomerCallReportInstitute(TradeCustomerCallReportInstituteEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

           var IsSuccess =  await AddAsync(entity);

            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCustomerCallReportInstituteEntity>> GetAllTradeCustomerCallReportInstituteAsync(DateTime? lastUpdatedAt)
        {
            // Null means "from the beginning": DateTime.MinValue with the strict > comparison
            // returns all rows with a later CreatedMobileDatetime. A non-null value excludes a row
            // stamped exactly at that moment.
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }

        public async Task<IEnumerable<TradeCustomerCallReportInstituteEntity>> GetAllTradeCustomerCallReportInstituteByDateAsync(string email, DateTime callReportDateTime)
        {
            // The day is written as yyyy-MM-dd with the invariant culture, so the text does not
            // change with the device locale. SQLite's date() trims the stored
            // CreatedMobileDatetime to its day, so any time on that day matches and the time part
            // of callReportDateTime is ignored. The email is bound through the ? parameter.
            var query = "SELECT * FROM TradeCustomerCallReportInstitute WHERE UserEmail = ? AND date(CreatedMobileDatetime) = '" + callReportDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            return await _databaseService.DbContext.QueryAsync<TradeCustomerCallReportInstituteEntity>(query, email).ConfigureAwait(false);
        }
    }
}
