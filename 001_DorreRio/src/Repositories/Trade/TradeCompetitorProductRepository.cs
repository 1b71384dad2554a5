/*
 * Stores and reads the product lines of a competitor report, linked to their parent report by
 * TradeCompetitorReportGuid.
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
    public class TradeCompetitorProductRepository : GenericRepository<TradeCompetitorProductReportEntity>, ITradeCompetitorProductRepository
    {
        public TradeCompetitorProductRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCompetitorProductAsync(IEnumerable<TradeCompetitorProductReportEntity> entity)
        {
            // A null sequence is rejected with false before any database call is made.
            if (entity == null)
            {
                return false;
            }

           // The whole sequence goes to AddAsync in one call. A positive result counts as success,
           // and zero or less gives false.
           var isSuccess =  await AddAsync(entity);

            return isSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCompetitorProductReportEntity>> GetSaveTradeCompetitorProductAsync(Guid guid)
        {
            // Returns every product line of one competitor report; an unknown guid yields an empty
            // list.
            return await _entity.Where(r => r.TradeCompetitorReportGuid == guid).ToListAsync();
        }
    }
}
