/*
 * Saves single customer survey rows and fetches the ones created on the device after a given
 * moment.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Trade
{
    public class TradeCustomerSurveyRepository : GenericRepository<TradeCustomerSurveyEntity>, ITradeCustomerSurveyRepository
    {
        public TradeCustomerSurveyRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCustomerSurveyAsync(TradeCustomerSurveyEntity entity)
        {
            if (entity == null)
            {
                return true;
            }

           var IsSuccess =  await AddAsync(entity);

            // A positive AddAsync result returns true, and zero or less returns false.
            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCustomerSurveyEntity>> GetAllTradeCustomerSurveyAsync(DateTime? lastUpdatedAt)
        {
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            // DateTime.MinValue stands in for a missing lastUpdatedAt, so every row with a later
            // CreatedMobileDatetime comes back. The strict > drops a row stamped exactly at the
            // given moment.
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }

    }
}
