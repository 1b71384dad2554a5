/*
 * Stores a competitor report and its product lines through two repositories, and rebuilds upload
 * requests from stored reports. On save, the report is mapped first so that its Guid can be
 * stamped on every product row as the link back to it. The report is then saved before the product
 * list. On read, reports come from the repository under an optional lastUpdatedAt filter. Each
 * report's products are then loaded by report Guid and attached to its request, with one lookup
 * task started per report.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeCompetitorService : DataServiceBase, ITradeCompetitorService
    {
        #region Fields

        private readonly ITradeCompetitorRepository _tradeCompetitorRepository;
        private readonly ITradeCompetitorProductRepository _tradeCompetitorProductRepository;

        #endregion Fields

        #region Constructors

        public TradeCompetitorService(
            IMapper mapper,
            ITradeCompetitorRepository tradeCompetitorRepository,
            ITradeCompetitorProductRepository tradeCompetitorProductRepository) : base(mapper)
        {
            _tradeCompetitorRepository = tradeCompetitorRepository;
            _tradeCompetitorProductRepository = tradeCompetitorProductRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeCompetitorAsync(CompetitorReportCreateDto requests)
        {
            if (requests == null)
                return false;
            // The loop below reads tradeCompetitorReportEntity.Guid, so the report must be mapped
            // first; whatever Guid this mapping produces is what links the products to it.
            var tradeCompetitorReportEntity = _mapper.Map<TradeCompetitorReportEntity>(requests);
            var listCompetitorProductReportEntity = new List<TradeCompetitorProductReportEntity>();
            // An empty CompetitorProduct collection yields an empty product list, which is still
            // handed to the product repository.
            foreach (var item in requests.CompetitorProduct)
            {
                // Each product row gets a fresh Guid of its own, and the image fields stay null
                // when the item has no Image.
                var competitorProductEntity = new TradeCompetitorProductReportEntity
                {
                    Guid = System.Guid.NewGuid(),
                    ActivityRemarks = item.ActivityRemarks,
                    CompetitorProductName = item.CompetitorProductName,
                    Quantity = item.Quantity,
                    Remarks = item.Remarks,
                    RxStatus = item.RxStatus,
                    TradeCompetitorReportGuid = tradeCompetitorReportEntity.Guid,
                    ImageGuid = item.Image?.ImageGuid,
                    ImageName = item.Image?.ImageName
                };
                listCompetitorProductReportEntity.Add(competitorProductEntity);
            }

            // && short-circuits, so the products are saved only when the report save returns true.
            // If the report is saved and the product save then fails, the result is false, but
            // nothing here undoes the report save.
            return await _tradeCompetitorRepository.SaveTradeCompetitorAsync(tradeCompetitorReportEntity)
                && await _tradeCompetitorProductRepository.SaveTradeCompetitorProductAsync(listCompetitorProductReportEntity);
        }

        public async Task<IEnumerable<SaveTradeCompetitorReportRequest>> GetSaveTradeCompetitorAsyncRequest(System.DateTime? lastUpdatedAt = null)
        {
            var reports = await _tradeCompetitorRepository.GetSaveTradeCompetitorAsyncRequest(lastUpdatedAt);

            if (reports == null || !reports.Any())
                return null;

            // Task.WhenAll awaits the per-report lookups together and returns the requests in the
            // same order as the reports sequence.
            return await Task.WhenAll(reports.Select(async report =>
            {
                var request = _mapper.Map<SaveTradeCompetitorReportRequest>(report);
                var competitorProducts = await _tradeCompetitorProductRepository.GetSaveTradeCompetitorProductAsync(report.Guid);
                // Each stored product is mapped on its own and then materialised with ToList, so
                // the request holds a concrete list rather than a deferred query.
                request.CompetitorProducts = competitorProducts.Select(product => _mapper.Map<SaveTradeCompetitorProductReportRequest>(product)).ToList();

                return request;
            }));
        }

        #endregion Methods
    }
}
