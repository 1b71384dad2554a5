/*
 * Loads product data for the current session user from the product repository and converts it into
 * DTOs with AutoMapper. The session service and repository are taken from AppContainer when the
 * service is built, while the mapper is passed in. Most list methods pass the current user's
 * AppUserId to the repository and return null rather than an empty sequence when nothing comes
 * back, so callers must check for null. A few methods hand back the repository result as it is,
 * with no mapping and no empty check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;

namespace DorreRio.Services
{
    public class ProductService : IProductService
    {
        private readonly ISessionService _sessionService;
        private readonly IProductRepository _productRepository;
        private readonly IMapper _mapper;

        /// <summary>
        /// AppContainer must already have ISessionService and IProductRepository registered when
        /// this constructor runs, because it resolves both here.
        /// </summary>
        public ProductService(IMapper mapper)
        {
            _sessionService = AppContainer.Resolve<ISessionService>();
            _productRepository = AppContainer.Resolve<IProductRepository>();
            _mapper = mapper;
        }

        public async Task<IEnumerable<ProductDto>> GetAllProductsAsync()
        {
            // CurrentUser must be set before this is called, since its AppUserId is read directly;
            // the same holds for every method that uses the session user.
            var products = await _productRepository.GetAllProductsAsync(_sessionService.CurrentUser.AppUserId);

            // A null result and an empty result both become null, so callers cannot tell them
            // apart.
            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<ProductDto>>(products);
        }

        public async Task<IEnumerable<TPOSMReportProductDto>> GetTPOSMReportProductsAsync()
        {
            var products = await _productRepository.GetTPOSMReportProductsAsync(_sessionService.CurrentUser.AppUserId);

            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<TPOSMReportProductDto>>(products);
        }

        /// <summary>
        /// Looks up one product by Guid with no user filter. A null repository result is returned
        /// as null; otherwise it is mapped to a single ProductDto.
        /// </summary>
        public async Task<ProductDto> GetProductsByGuidAsync(Guid productGuids)
        {
            var products = await _productRepository.GetProductsByGuidAsync(productGuids);

            if (products == null)
            {
                return null;
            }

            return _mapper.Map<ProductDto>(products);
        }

        public async Task<IEnumerable<CompetitorReportProductDto>> GetCompetitorReportProductsAsync()
        {
            var products = await _productRepository.GetCompetitorReportProductsAsync(_sessionService.CurrentUser.AppUserId);

            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<CompetitorReportProductDto>>(products);
        }
        public async Task<IEnumerable<StockReportProductDto>> GetStockReportProductsAsync()
        {
            var products = await _productRepository.GetStockReportProductsAsync(_sessionService.CurrentUser.AppUserId);

            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<StockReportProductDto>>(products);
        }

        /// <summary>
        /// This overload also passes the given Guids, so the repository can narrow the stock report
        /// to those products for the current user.
        /// </summary>
        public async Task<IEnumerable<StockReportProductDto>> GetStockReportProductsAsync(List<Guid> productGuids)
        {
            var products = await _productRepository.GetStockReportProductsAsync(_sessionService.CurrentUser.AppUserId, productGuids);

            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<StockReportProductDto>>(products);
        }

        /// <summary>
        /// Filters by doctor code and the user's LevelCode rather than AppUserId. The repository
        /// result is returned unmapped and unchecked, so null or empty passes straight through.
        /// </summary>
        public async Task<IEnumerable<ProductWithFlags>> GetProductsAsync(string doctorCode)
        {
            var workPlans = await _productRepository.GetProductByDoctorCodeAsync(doctorCode, _sessionService.CurrentUser.LevelCode).ConfigureAwait(false);
            return workPlans;
        }
        /// <summary>
        /// Does no asynchronous work. It wraps the given products in a
        /// SelectableObservableCollection and returns an already completed task.
        /// </summary>
        public Task<SelectableObservableCollection<ProductWithFlags>> GetSelectableProductCollectionAsync(IEnumerable<ProductWithFlags> products)
        {
            return Task.FromResult(new SelectableObservableCollection<ProductWithFlags>(products));
        }

        public async Task<IEnumerable<TradeOrderProductDto>> GetTradeOrderProductsAsync()
        {
            var products = await _productRepository.GetTradeOrderProductsAsync(_sessionService.CurrentUser.AppUserId);

            if (products == null || !products.Any())
            {
                return null;
            }

            return _mapper.Map<IEnumerable<TradeOrderProductDto>>(products);
        }

        /// <summary>
        /// Filters by user, the chosen product Guids and the customer code, and returns the
        /// repository result as is, with no mapping or null check.
        /// </summary>
        public async Task<IEnumerable<TradeOrderSelectedProductDto>> GetTradeOrderProductsAsync(IEnumerable<Guid> productGuids, string customerCode)
        {
            
            var selectedProducts = await _productRepository.GetTradeOrderProductsAsync(_sessionService.CurrentUser.AppUserId, productGuids, customerCode);
            return selectedProducts;
        }
    }
}
