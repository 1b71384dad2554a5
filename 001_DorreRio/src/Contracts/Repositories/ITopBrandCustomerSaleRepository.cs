/*
 * Binds the generic repository to TopBrandCustomerSaleEntity. Its email-keyed reads, however, also
 * return TopBrickSaleEntity and TopCustomerSaleEntity sequences, plus an updated-till value.
 */
using System.Threading.Tasks;
using DorreRio.Entities;
using System.Collections.Generic;

namespace DorreRio.Contracts.Repositories
{
    public interface ITopBrandCustomerSaleRepository : IGenericRepository<TopBrandCustomerSaleEntity>
    {
        Task<IEnumerable<TopBrandCustomerSaleEntity>> GetTopBrandCustomerSaleAsync(string emailAddress);
        Task<IEnumerable<TopBrickSaleEntity>> GetTopBrickSaleAsync(string emailAddress);
        Task<IEnumerable<TopCustomerSaleEntity>> GetTopCustomerSaleAsync(string emailAddress);
        /// <summary>
        /// The updated-till value comes back as a string, not a DateTime.
        /// </summary>
        Task<string> GetUpdatedTillDateAsync(string emailAddress);
    }
}
