/*
 * Declares the asynchronous product lookups behind product lists and the trade order, stock,
 * competitor and TPOSM report screens, each returning a DTO shape suited to its caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;

namespace DorreRio.Contracts.Data
{
    public interface IProductService
    {
        /// <summary>
        /// Wraps products that were already fetched, for example by GetProductsAsync, into a
        /// selectable observable collection.
        /// </summary>
        Task<SelectableObservableCollection<ProductWithFlags>> GetSelectableProductCollectionAsync(IEnumerable<ProductWithFlags> products);

        Task<IEnumerable<ProductWithFlags>> GetProductsAsync(string doctorCode);

        Task<IEnumerable<CompetitorReportProductDto>> GetCompetitorReportProductsAsync();

        Task<IEnumerable<TPOSMReportProductDto>> GetTPOSMReportProductsAsync();

        Task<IEnumerable<ProductDto>> GetAllProductsAsync();

        Task<IEnumerable<TradeOrderProductDto>> GetTradeOrderProductsAsync();

        /// <summary>
        /// This overload takes product GUIDs and a customer code and returns selected-product DTOs
        /// rather than the full product list.
        /// </summary>
        Task<IEnumerable<TradeOrderSelectedProductDto>> GetTradeOrderProductsAsync(IEnumerable<Guid> productGuids, string customerCode);

        Task<IEnumerable<StockReportProductDto>> GetStockReportProductsAsync();

        Task<IEnumerable<StockReportProductDto>> GetStockReportProductsAsync(List<Guid> productGuids);

        Task<ProductDto> GetProductsByGuidAsync(Guid productGuids);
    }
}
