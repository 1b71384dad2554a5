/*
 * Saves a batch of stock report DTOs as customer product stock entities, and rebuilds upload
 * requests from stored ones through one repository. The reads filter either by an optional
 * last-update time or by user email plus reporting date. Both return null instead of an empty
 * sequence when nothing matches.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeStockReportService : DataServiceBase, ITradeStockReportService
    {
        #region Fields

        private readonly ITradeStockReportRepository _tradeStockReportRepository;

        #endregion Fields

        #region Constructors

        public TradeStockReportService(
            IMapper mapper,
            ITradeStockReportRepository tradeStockReportRepository) : base(mapper)
        {
            _tradeStockReportRepository = tradeStockReportRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeStockReportAsync(IEnumerable<StockReportCreateDto> requests)
        {
            var tradeStockReportEntity = _mapper.Map<IEnumerable<TradeCustomerProductStockEntity>>(requests);
            // Only a null mapping stops the save, so an empty batch still reaches the repository,
            // unlike TradeOrderService, which rejects empty input.
            if (tradeStockReportEntity == null)
                return false;
            return await _tradeStockReportRepository.SaveTradeStockReportAsync(tradeStockReportEntity);
        }
        public async Task<IEnumerable<SaveStockReportRequest>> GetSaveTradeStockReportRequest(System.DateTime? lastUpdatedAt = null)
        {
            // lastUpdatedAt is forwarded unchanged; a null or empty result below comes back as
            // null.
            var reports = await _tradeStockReportRepository.GetAllTradeSTockReportsAsync(lastUpdatedAt);

            if (reports == null || !reports.Any())
                return null;
            return _mapper.Map<IEnumerable<SaveStockReportRequest>>(reports);
        }
        public async Task<IEnumerable<SaveStockReportRequest>> GetAllTradeSTockReportsByDateAsync(string userEmail, System.DateTime reportingDateTime)
        {
            // Reports are selected by user email and reporting date in the repository, with the
            // same null-for-empty rule.
            var reports = await _tradeStockReportRepository.GetAllTradeSTockReportsByDateAsync(userEmail, reportingDateTime);

            if (reports == null || !reports.Any())
                return null;
            return _mapper.Map<IEnumerable<SaveStockReportRequest>>(reports);
        }
        #endregion Methods
    }
}
