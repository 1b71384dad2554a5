/*
 * Declares saving a batch of trade order requests under one success flag, and reading saved
 * requests either by an optional last-updated time or by user email and order date.
 */
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeOrderService
    {
        Task<bool> SaveTradeOrderAsync(IEnumerable<SaveTradeOrderRequest> requests);

        Task<IEnumerable<SaveTradeOrderRequest>> GetSaveTradeOrderReportRequest(DateTime? lastUpdatedAt = null);

        Task<IEnumerable<SaveTradeOrderRequest>> GetSaveTradeOrderReportByDateRequest(string userEmail, DateTime tradeOderDateTime);
    }
}
