/*
 * Declares the trade order analytics reads: the distinct report dates for a field force email,
 * then the orders for one chosen date.
 */
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DorreRio.Contracts.Data.Trade
{
    public interface IAnalyticTradeOrderService
    {
        Task<IEnumerable<DateList>> GetTradeOrderDistinctDate(string fieldForceEmail);

        Task<IEnumerable<AnalyticTradeOrderDto>> GetAnalyticTradeOrderReportAsync(string fieldForceEmailAddress, DateTime selectedDate);
    }
}
