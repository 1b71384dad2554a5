/*
 * Extends the generic repository for ProductEntity with product listings for several reports, each
 * keyed by an integer app user id. It also adds a lookup by doctor code and level code that yields
 * ProductWithFlags, and a single lookup by GUID. The overloads of the trade order and stock report
 * listings narrow the results by product GUIDs.
 */
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IProductRepository : IGenericRepository<ProductEntity>
    {
        Task<IEnumerable<string>> GetAllImageNameAsync();

        Task<IEnumerable<ProductWithFlags>> GetProductByDoctorCodeAsync(string doctorCode, string levelCode);
        Task<IEnumerable<ProductEntity>> GetCompetitorReportProductsAsync(int appUserId);

        Task<IEnumerable<ProductEntity>> GetTPOSMReportProductsAsync(int appUserId);

        Task<IEnumerable<ProductEntity>> GetAllProductsAsync(int appUserId);
        Task<IEnumerable<ProductEntity>> GetTradeOrderProductsAsync(int appUserId);

        /// <summary>
        /// This overload also takes product GUIDs and a customer code. It returns
        /// TradeOrderSelectedProductDto rows rather than ProductEntity.
        /// </summary>
        Task<IEnumerable<TradeOrderSelectedProductDto>> GetTradeOrderProductsAsync(int appUserId, IEnumerable<Guid> productGuids,string customerCode);
        Task<IEnumerable<ProductEntity>> GetStockReportProductsAsync(int appUserId);
        /// <summary>
        /// Narrows the stock report listing to the given GUIDs, and takes a List rather than an
        /// IEnumerable.
        /// </summary>
        Task<IEnumerable<ProductEntity>> GetStockReportProductsAsync(int appUserId,List<Guid> productGuids);

        /// <summary>
        /// Takes a single Guid and returns a single ProductEntity.
        /// </summary>
        Task<ProductEntity> GetProductsByGuidAsync(Guid productGuids);
    }
}
