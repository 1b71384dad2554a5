/*
 * Extends the generic repository for ProductSaleEntity with a bulk insert-or-replace returning
 * int. It adds two reads, one driven by a ProductSaleQuery and one by a
 * GetProductSaleByFieldForceQuery.
 */
using DorreRio.Entities;
using DorreRio.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IProductSaleRepository : IGenericRepository<ProductSaleEntity>
    {
        Task<int> InsertReplaceAsync(IEnumerable<ProductSaleEntity> entities);
        Task<IEnumerable<ProductSaleEntity>> GetProductSaleAsync(ProductSaleQuery productSaleQuery);
        Task<IEnumerable<ProductSaleEntity>> GetProductSaleByFieldForceAsync(GetProductSaleByFieldForceQuery productSaleQuery);
    }
}
