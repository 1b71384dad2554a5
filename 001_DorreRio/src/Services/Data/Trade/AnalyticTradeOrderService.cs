/*
 * Serves trade-order analytics from the repository. The repository already returns
 * AnalyticTradeOrderDto items, so the mapper passed to the base class goes unused in this class.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.QueryResults;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using DorreRio.Models;

namespace DorreRio.Services.Data.Trade
{
    public class AnalyticTradeOrderService : DataServiceBase, IAnalyticTradeOrderService
    {
        private readonly IAnalyticTradeOrderRepository _tradeOrderRepository;

        public AnalyticTradeOrderService(IMapper mapper, IAnalyticTradeOrderRepository tradeOrderRepository) : base(mapper)
        {
            _tradeOrderRepository = tradeOrderRepository;
        }
        public async Task<IEnumerable<DateList>> GetTradeOrderDistinctDate(string fieldForceEmail)
        {
            return await _tradeOrderRepository.GetTradeOrderDistinctDate(fieldForceEmail);
        }
        /// <summary>
        /// Returns the repository's orders for the user and date unchanged.
        /// </summary>
        public async Task<IEnumerable<AnalyticTradeOrderDto>> GetAnalyticTradeOrderReportAsync(string fieldForceEmailAddress, DateTime selectedDate)
        {
            var tradeOrders = await _tradeOrderRepository.GetTradeOrderByDate(fieldForceEmailAddress, selectedDate);
            // Null and empty results both become null, so callers see null for a day with no
            // orders.
            if (tradeOrders == null || tradeOrders.Count() == 0)
            {
                return null;
            }
            return tradeOrders;
        }

    }
}
