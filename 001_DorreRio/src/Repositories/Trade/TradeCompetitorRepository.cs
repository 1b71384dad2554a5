/*
 * Saves competitor reports one at a time and fetches the reports created on the device after a
 * given moment.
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
    public class TradeCompetitorRepository : GenericRepository<TradeCompetitorReportEntity>, ITradeCompetitorRepository
    {
        public TradeCompetitorRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCompetitorAsync(TradeCompetitorReportEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

           // A positive AddAsync result returns true; a null entity returns false before any
           // write.
           var isSuccess =  await AddAsync(entity);

            return isSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCompetitorReportEntity>> GetSaveTradeCompetitorAsyncRequest(DateTime? lastUpdatedAt)
        {
            // A null lastUpdatedAt becomes DateTime.MinValue, so the strict > comparison returns
            // every row with a later CreatedMobileDatetime. A row stamped exactly at lastUpdatedAt
            // is left out, which keeps a repeated fetch from returning it again.
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }
    }
}
