/*
 * Local product queries for a user, mostly filtered by AppUserId plus the IsListedProduct or
 * IsActive flags. The session service decides how trade-order products are chosen and which user
 * the raw SQL query in GetProductByDoctorCodeAsync filters by. One overload joins today's trade
 * orders for a customer onto chosen products using hand-built SQL.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos.Trade;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class ProductRepository : GenericRepository<ProductEntity>, IProductRepository
    {
        /// <summary>
        /// Supplies the IsProductCopyForTrade switch and the current user's AppUserId.
        /// </summary>
        private readonly ISessionService _sessionService;

        public ProductRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<string>> GetAllImageNameAsync()
        {
            try
            {
                // Distinct collapses products that share an image into one name. An exception
                // gives null, not an empty list.
                return (await GetWhereAsync(x => x.IsActive).ConfigureAwait(true)).Select(x => x.ImageSource).Distinct().ToList();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        public async Task<IEnumerable<ProductEntity>> GetAllProductsAsync(int appUserId)
        {
            return await GetWhereAsync(p => p.AppUserId == appUserId && p.IsListedProduct == true).ConfigureAwait(true);
        }

        public async Task<IEnumerable<ProductEntity>> GetCompetitorReportProductsAsync(int appUserId)
        {
            return await GetWhereAsync(p => p.AppUserId == appUserId && p.IsListedProduct == true).ConfigureAwait(true);
        }

        public async Task<IEnumerable<ProductEntity>> GetTradeOrderProductsAsync(int appUserId)
        {
            // Starts as an empty set so that products is never null before the branch assigns it.
            IEnumerable<ProductEntity> products = new HashSet<ProductEntity>();

            // With the copy switch on, trade uses only the active unlisted products. Otherwise it
            // uses every active product.
            if (_sessionService.Configuration.IsProductCopyForTrade)
            {
                products = await GetWhereAsync(p => p.AppUserId == appUserId && p.IsListedProduct == false && p.IsActive == true).ConfigureAwait(true);
            }
            else
            {
                products = await GetWhereAsync(p => p.AppUserId == appUserId && p.IsActive == true).ConfigureAwait(true);
            }
            // If the chosen set is empty, it falls back to every active product of the user. For
            // example, with the switch on and no unlisted products, all active products are
            // returned.
            if (products == null || products.Count() < 1)
            {
                return await GetWhereAsync(p => p.AppUserId == appUserId && p.IsActive == true).ConfigureAwait(true);

            }
            else
            {
                return products;
            }
        }

        public async Task<IEnumerable<TradeOrderSelectedProductDto>> GetTradeOrderProductsAsync(int appUserId, IEnumerable<Guid> productGuids, string customerCode)
        {

            // Wraps each Guid in single quotes for the IN clause. For example, two Guids g1 and g2
            // become 'g1','g2'.
            string str = "'" + string.Join("','", productGuids) + "'";
            // The left join keeps every selected product. Quantity, price, bonus and discount come
            // only from this customer's TradeOrderReport rows created today in local time, and
            // they stay empty for products not ordered today.
            string query = $"select a.ProductCode ,a.Name as ProductName," +
                $"  b.Guid as TradeOrderGuid ,  b.OrderQuantity as Quantity," +
                $"  b.Bonus as Bonus,  b.DiscountValue as DiscountValue," +
                $"  b.Price as Price" +
                $"  from  products a " +
                $"  left join " +
                $"  (select distinct Guid,ProductCode, OrderQuantity,  Price,  Bonus,  DiscountValue" +
                $"       from TradeOrderReport   " +
                $"         where CustomerCode = ? " +
                $"           and DATE(CreatedAt) = date('now','localtime') )" +
                $"  b  on b.ProductCode = a.ProductCode" +
                $"  where " +
                $"  a.Guid in ({str}) ";
            // customerCode is bound to the single ? placeholder. The Guid list is already inlined
            // in the text.
            return await _databaseService.DbContext.QueryAsync<TradeOrderSelectedProductDto>(query, customerCode).ConfigureAwait(true);

        }

        public async Task<IEnumerable<ProductEntity>> GetStockReportProductsAsync(int appUserId)
        {
            return await GetWhereAsync(p => p.AppUserId == appUserId && p.IsListedProduct == true).ConfigureAwait(true);
        }
        
        public async Task<IEnumerable<ProductEntity>> GetStockReportProductsAsync(int appUserId, List<Guid> productGuids)
        {
            // Limits results to listed products of the user whose Guid appears in the supplied
            // list.
            return await GetWhereAsync(p => p.AppUserId == appUserId && productGuids.Contains(p.Guid) && p.IsListedProduct == true).ConfigureAwait(true);
        }

        public async Task<IEnumerable<ProductWithFlags>> GetProductByDoctorCodeAsync(string doctorCode, string levelCode)
        {
            // Adds constant placeholder columns (empty SamplingStr, IsPdf 0, IsVideo 0) so rows
            // map onto ProductWithFlags. Rows are filtered by the session's current user.
            string query = "SELECT p.*, '' AS SamplingStr, 0 AS IsPdf, 0 AS IsVideo FROM products p " +
                           $"WHERE p.IsActive = 1 and p.AppUserId = {_sessionService.CurrentUser.AppUserId};";
            return await _databaseService.DbContext.QueryAsync<ProductWithFlags>(query).ConfigureAwait(true);
        }

        public async Task<IEnumerable<ProductEntity>> GetTPOSMReportProductsAsync(int appUserId)
        {
            return await GetWhereAsync(p => p.AppUserId == appUserId && p.IsListedProduct == true).ConfigureAwait(true);
        }

        public async Task<ProductEntity> GetProductsByGuidAsync(Guid productGuids)
        {
            // FirstOrDefault yields null when no product has that Guid.
            return (await GetWhereAsync(p => p.Guid == productGuids).ConfigureAwait(true)).FirstOrDefault();
        }
    }
}
