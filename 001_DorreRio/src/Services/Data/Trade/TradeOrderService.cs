/*
 * Saves trade orders received as a batch of request objects, and rebuilds requests from stored
 * orders. The whole incoming collection is mapped to entities and handed to the repository in one
 * call. The two reads share the fetch-then-map path and differ only in their filter: an optional
 * last-update time, or a user email plus an order date. Both return null when nothing is found.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using SQLiteNetExtensionsAsync.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeOrderService : DataServiceBase, ITradeOrderService
    {
        #region Fields

        private readonly ITradeOrderRepository _tradeOrderRepository;

        #endregion Fields

        #region Constructors

        public TradeOrderService(
            IMapper mapper,
            ITradeOrderRepository tradeOrderRepository) : base(mapper)
        {
            _tradeOrderRepository = tradeOrderRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeOrderAsync(IEnumerable<SaveTradeOrderRequest> requests)
        {
            var tradeOrderEntity = _mapper.Map<IEnumerable<TradeOrderEntity>>(requests);
            // Both a null and an empty mapped collection return false, so an empty batch never
            // reaches the repository.
            if (tradeOrderEntity == null || !tradeOrderEntity.Any())
                return false;
            return await _tradeOrderRepository.SaveTradeOrder(tradeOrderEntity);
        }

        public async Task<IEnumerable<SaveTradeOrderRequest>> GetSaveTradeOrderReportRequest(System.DateTime? lastUpdatedAt = null)
        {
            var reports = await _tradeOrderRepository.GetAllTradeOrderReportsAsync(lastUpdatedAt);

            // A null or empty result gives null rather than an empty sequence.
            if (reports == null || !reports.Any())
                return null;
            return _mapper.Map<IEnumerable<SaveTradeOrderRequest>>(reports);
        }

        public async Task<IEnumerable<SaveTradeOrderRequest>> GetSaveTradeOrderReportByDateRequest(string userEmail, System.DateTime tradeOderDateTime)
        {
            // Orders are selected by user email and order date in the repository before being
            // mapped back to requests.
            var reports = await _tradeOrderRepository.GetAllTradeOrderReportsByDateAsync(userEmail, tradeOderDateTime);

            if (reports == null || !reports.Any())
                return null;
            return _mapper.Map<IEnumerable<SaveTradeOrderRequest>>(reports);
        }

        #endregion Methods
    }
}
