/*
 * Converts TPOSM trade reports between request models and stored entities with AutoMapper. One
 * repository holds customer reports and another holds their product lines. Lookups by Guid map the
 * stored record, or return null when none exists. Saves map the request to an entity and pass back
 * the repository's result, or false when mapping gives null.
 * GetSaveTradeTPOSMCustomerReportRequest builds upload requests, each joining a customer report
 * with its product lines.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeTPOSMReportService : DataServiceBase, ITradeTPOSMReportService
    {
        private readonly ITradeTPOSMCustomerReportRepository _tradeTPOSMCustomerReportRepository;
        private readonly ITradeTPOSMCustomerProductReportRepository _tradeTPOSMCustomerProductReportRepository;

        public TradeTPOSMReportService(IMapper mapper,
                                       ITradeTPOSMCustomerReportRepository tradeTPOSMCustomerReportRepository,
                                       ITradeTPOSMCustomerProductReportRepository tradeTPOSMCustomerProductReportRepository) : base(mapper)
        {
            _tradeTPOSMCustomerProductReportRepository = tradeTPOSMCustomerProductReportRepository;
            _tradeTPOSMCustomerReportRepository = tradeTPOSMCustomerReportRepository;
        }

        public async Task<TradeTPOSMCustomerProductEntity> GetTradeTPOSMCustomerProductReportGuidAsync(Guid guid)
        {
            var savedProductReport = await _tradeTPOSMCustomerProductReportRepository.GetTradeTPOSMCustomerProductReportGuidAsync(guid);

            return savedProductReport == null
                ? null
                : _mapper.Map<TradeTPOSMCustomerProductEntity>(savedProductReport);
        }
        
        public async Task<TradeTPOSMCustomerEntity> GetTradeTPOSMCustomerReportGuidAsync(Guid guid)
        {
            var savedCustomerReport = await _tradeTPOSMCustomerReportRepository.GetTradeTPOSMCustomerReportGuidAsync(guid);
            
            return savedCustomerReport == null
                ? null
                : _mapper.Map<TradeTPOSMCustomerEntity>(savedCustomerReport);
        }

        public async Task<bool> SaveTradeTPOSMCustomerProductReportAsync(SaveTPOSMCustomerProductRequest requests)
        {
            // A null request maps to null under AutoMapper's default and is answered with false,
            // without touching the repository.
            var tradeTPOSMCustomerProduct = _mapper.Map<TradeTPOSMCustomerProductEntity>(requests);
            
            if (tradeTPOSMCustomerProduct == null)
                return false;

            return await _tradeTPOSMCustomerProductReportRepository.SaveTradeTPOSMCustomerProductReportAsync(tradeTPOSMCustomerProduct);
        }

        public async Task<bool> SaveTradeTPOSMCustomerReportAsync(SaveTPOSMCustomerRequest requests)
        {
            var tradeTPOSMCustomer = _mapper.Map<TradeTPOSMCustomerEntity>(requests);
            
            if (tradeTPOSMCustomer == null)
                return false;

            return await _tradeTPOSMCustomerReportRepository.SaveTradeTPOSMCustomerReportAsync(tradeTPOSMCustomer);
        }

        public async Task<IEnumerable<SaveTradeTPOSMCutomerReportRequest>> GetSaveTradeTPOSMCustomerReportRequest(DateTime? lastUpdatedAt = null)
        {
            var customers = await _tradeTPOSMCustomerReportRepository.GetAllCustomerReportsAsync(lastUpdatedAt);
            
            // An empty or missing lookup result gives null, not an empty sequence, so callers must
            // check for null.
            if (customers == null || !customers.Any())
                return null;

            // Product lookups for all reports start together, and Task.WhenAll waits for every
            // one. Results keep the order of the customers, and one failed lookup fails the whole
            // call.
            return await Task.WhenAll(customers.Select(async report =>
            {
                var request = _mapper.Map<SaveTradeTPOSMCutomerReportRequest>(report);

                var products = await _tradeTPOSMCustomerProductReportRepository.GetAllCustomerReportProductsAsync(report.Guid);

                // Product lines fetched by the report's Guid are attached as a list of mapped
                // requests.
                request.Product = products.Select(product => _mapper.Map<SaveTradeTPOSMCustomerProductRequest>(product)).ToList();

                return request;
            }));
        }
    }
}
