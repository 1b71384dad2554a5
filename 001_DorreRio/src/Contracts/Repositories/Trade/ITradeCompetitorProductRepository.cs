/*
 * Extends the generic repository for TradeCompetitorProductReportEntity with a bulk save that
 * reports success as a bool. It adds a read of the entities for one GUID.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCompetitorProductRepository : IGenericRepository<TradeCompetitorProductReportEntity>
    {
        Task<bool> SaveTradeCompetitorProductAsync(IEnumerable<TradeCompetitorProductReportEntity> entity);

        Task<IEnumerable<TradeCompetitorProductReportEntity>> GetSaveTradeCompetitorProductAsync(Guid guid);
    }
}
