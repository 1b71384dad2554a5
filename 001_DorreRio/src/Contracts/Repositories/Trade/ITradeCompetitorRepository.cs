/*
 * Extends the generic repository for TradeCompetitorReportEntity with a single-entity save that
 * returns bool. It adds a read filtered by a last-updated time.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCompetitorRepository : IGenericRepository<TradeCompetitorReportEntity>
    {
        Task<bool> SaveTradeCompetitorAsync(TradeCompetitorReportEntity entity);

        /// <summary>
        /// lastUpdatedAt is nullable, so null is a valid argument.
        /// </summary>
        Task<IEnumerable<TradeCompetitorReportEntity>> GetSaveTradeCompetitorAsyncRequest(DateTime? lastUpdatedAt);
    }
}
