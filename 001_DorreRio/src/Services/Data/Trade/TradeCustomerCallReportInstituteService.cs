/*
 * Saves institute call reports with their product lines through two repositories, and rebuilds
 * upload requests from stored reports. The save maps the header and the product collection
 * separately, then saves the header before the products. Both read methods first fetch the
 * reports. They then load the products of all those reports in one batched call keyed by report
 * Guid and split them per report in memory. The unfiltered read also attaches location and image
 * parts, which the by-date read leaves out. Missing or empty results become null.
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeCustomerCallReportInstituteService : DataServiceBase, ITradeCustomerCallReportInstituteService
    {
        #region Fields

        private readonly ITradeCustomerCallReportInstituteRepository _tradeCustomerCallReportInstituteRepository;
        private readonly ITradeCustomerCallReportInstituteProductRepository _tradeCustomerCallReportInstituteProductRepository;

        #endregion Fields

        #region Constructors

        public TradeCustomerCallReportInstituteService(
            IMapper mapper,
            ITradeCustomerCallReportInstituteRepository tradeCustomerCallReportInstituteRepository,
            ITradeCustomerCallReportInstituteProductRepository tradeCustomerCallReportInstituteProductRepository) : base(mapper)
        {
            _tradeCustomerCallReportInstituteRepository = tradeCustomerCallReportInstituteRepository;
            _tradeCustomerCallReportInstituteProductRepository = tradeCustomerCallReportInstituteProductRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeCustomerCallReportInstituteAsync(CustomerCallReportInstituteCreateDto requests)
        {
            var tradeCustomerCallReportInstituteEntity = _mapper.Map<TradeCustomerCallReportInstituteEntity>(requests);
            var tradeCustomerCallReportInstituteProductEntity = _mapper.Map<IEnumerable<TradeCustomerCallReportInstituteProductEntity>>(requests.CustomerCallReportInstituteProduct);
            // Only a null product mapping stops the save, so an empty product collection still
            // proceeds to both repository calls.
            if (tradeCustomerCallReportInstituteProductEntity == null)
                return false;
            // The header is saved first, and && skips the product save when the header save fails.
            // A product failure after that leaves the header stored, with nothing here rolling it
            // back.
            return await _tradeCustomerCallReportInstituteRepository.SaveTradeCustomerCallReportInstitute(tradeCustomerCallReportInstituteEntity) &&
                await _tradeCustomerCallReportInstituteProductRepository.SaveTradeCustomerCallReportInstituteProduct(tradeCustomerCallReportInstituteProductEntity);
        }

        /// <summary>
        /// lastUpdatedAt is passed straight to the repository, so its meaning, including for null,
        /// is set there.
        /// </summary>
        public async Task<IEnumerable<SaveCustomerCallReportInstituteRequest>> GetSaveTradeCustomerCallReportInstituteRequest(System.DateTime? lastUpdatedAt = null)
        {
            var reports = await _tradeCustomerCallReportInstituteRepository.GetAllTradeCustomerCallReportInstituteAsync(lastUpdatedAt);

            if (reports == null || !reports.Any())
                return null;

            var request = new List<SaveCustomerCallReportInstituteRequest>();

            // One query fetches products for every report at once by their Guids, instead of one
            // call per report; the Guid list is materialised before the call.
            var products = await _tradeCustomerCallReportInstituteProductRepository
                .GetAllTradeCustomerCallReportInstituteAsync(reports.Select(x => x.CustomerCallReportInstituteGuid).ToList());

            foreach (var item in reports)
            {
                var map = _mapper.Map<SaveCustomerCallReportInstituteRequest>(item);
                // Products are matched to their report in memory by
                // CustomerCallReportInstituteGuid. Each report scans the whole product set, so 3
                // reports and 30 products cost 90 comparisons.
                map.CustomerCallReportInstituteProduct = _mapper.Map<IEnumerable<SaveCustomerCallReportInstituteProductRequest>>(products
                    .Where(x => x.CustomerCallReportInstituteGuid == item.CustomerCallReportInstituteGuid));
                // Location and image are both mapped from the same report entity rather than from
                // separate records.
                map.Location = _mapper.Map<SaveLocationRequest>(item);
                // An image request is attached only when ImageName is set; otherwise Image stays
                // null.
                map.Image = item.ImageName != null ? _mapper.Map<SaveImageRequest>(item) : null;
                request.Add(map);
            }

            return request;
        }

        public async Task<IEnumerable<SaveCustomerCallReportInstituteRequest>> GetSaveTradeCustomerCallReportInstituteByDateRequest(string email, System.DateTime callReportDateTime)
        {
            // Reports are selected by user email and call report date in the repository. Unlike
            // the method above, this path fills in no location or image.
            var reports = await _tradeCustomerCallReportInstituteRepository.GetAllTradeCustomerCallReportInstituteByDateAsync(email, callReportDateTime);

            if (reports == null || !reports.Any())
                return null;

            var request = new List<SaveCustomerCallReportInstituteRequest>();

            var products = await _tradeCustomerCallReportInstituteProductRepository
                .GetAllTradeCustomerCallReportInstituteAsync(reports.Select(x => x.CustomerCallReportInstituteGuid).ToList());

            foreach (var item in reports)
            {
                var map = _mapper.Map<SaveCustomerCallReportInstituteRequest>(item);
                map.CustomerCallReportInstituteProduct = _mapper.Map<IEnumerable<SaveCustomerCallReportInstituteProductRequest>>(products
                    .Where(x => x.CustomerCallReportInstituteGuid == item.CustomerCallReportInstituteGuid));
                request.Add(map);
            }

            return request;
        }

        #endregion Methods
    }
}
