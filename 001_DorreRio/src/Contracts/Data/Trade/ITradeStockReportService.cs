/*
 * Declares saving a batch of stock report DTOs under one success flag, then reading saved requests
 * back either by an optional last-updated time or by user email and reporting date.
 */
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults.Doctor;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeStockReportService
    {
        Task<bool> SaveTradeStockReportAsync(IEnumerable<StockReportCreateDto> requests);

        Task<IEnumerable<SaveStockReportRequest>> GetSaveTradeStockReportRequest(DateTime? lastUpdatedAt = null);

        Task<IEnumerable<SaveStockReportRequest>> GetAllTradeSTockReportsByDateAsync(string userEmail, DateTime reportingDateTime);
    }
}
