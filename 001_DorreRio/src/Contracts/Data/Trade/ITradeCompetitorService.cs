/*
 * Declares saving a competitor report and reading saved report requests back; the read takes an
 * optional last-updated time that defaults to null.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeCompetitorService
    {
        Task<bool> SaveTradeCompetitorAsync(CompetitorReportCreateDto requests);

        Task<IEnumerable<SaveTradeCompetitorReportRequest>> GetSaveTradeCompetitorAsyncRequest(DateTime? lastUpdatedAt = null);
    }
}
