/*
 * Extends the generic repository for AnalyticTradeOrderEntity with a distinct-date listing for one
 * field force email. It adds a read for one date that returns AnalyticTradeOrderDto rows rather
 * than entities.
 */
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface IAnalyticTradeOrderRepository : IGenericRepository<AnalyticTradeOrderEntity>
    {
        Task<IEnumerable<DateList>> GetTradeOrderDistinctDate(string fieldForceEmail);
        Task<IEnumerable<AnalyticTradeOrderDto>> GetTradeOrderByDate(
    string fieldForceEmailAddress, DateTime selectedDate);
    }
}
