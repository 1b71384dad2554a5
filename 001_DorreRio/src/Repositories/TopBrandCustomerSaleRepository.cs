/*
 * Reads top-sales tables for a territory sale manager's email: brand/customer rows, brick rows and
 * customer rows, plus a label for the newest period held. Each query filters one table on
 * TerritorySaleManagerEmailAddress and returns the matches as a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class TopBrandCustomerSaleRepository : GenericRepository<TopBrandCustomerSaleEntity>, ITopBrandCustomerSaleRepository
    {
        private readonly IMapper _mapper;

        public TopBrandCustomerSaleRepository(IDatabaseService databaseService,
            IMapper _mapper) : base(databaseService)
        {
            this._mapper = _mapper;
        }

        public async Task<IEnumerable<TopBrandCustomerSaleEntity>> GetTopBrandCustomerSaleAsync(string emailAddress)
        {
            // Returns every brand/customer row for the email, with no ordering applied.
            return await _databaseService.DbContext.Table<TopBrandCustomerSaleEntity>()
                .Where(s => s.TerritorySaleManagerEmailAddress == emailAddress).ToListAsync();
        }

        public async Task<IEnumerable<TopBrickSaleEntity>> GetTopBrickSaleAsync(string emailAddress)
        {
            // Rows without a BrickId are excluded, so only rows tied to a brick come back.
            return await _databaseService.DbContext.Table<TopBrickSaleEntity>()
                .Where(s => s.TerritorySaleManagerEmailAddress == emailAddress && s.BrickId != null).ToListAsync();
        }

        public async Task<IEnumerable<TopCustomerSaleEntity>> GetTopCustomerSaleAsync(string emailAddress)
        {
            // Rows without a CustomerId are excluded in the same way.
            return await _databaseService.DbContext.Table<TopCustomerSaleEntity>()
                .Where(s => s.TerritorySaleManagerEmailAddress == emailAddress && s.CustomerId != null).ToListAsync();
        }

        /// <summary>
        /// Returns the text "Month, Year" for the newest row, or "Unknown" when there are none.
        /// Sorting is by Year first and then Month, so the row picked depends on how those values
        /// order.
        /// </summary>
        public async Task<string> GetUpdatedTillDateAsync(string emailAddress)
        {
            var result = await _databaseService.DbContext.Table<TopBrandCustomerSaleEntity>()
                .Where(s => s.TerritorySaleManagerEmailAddress == emailAddress)
                .OrderByDescending(s => s.Year)
                .ThenByDescending(s => s.Month).FirstOrDefaultAsync();

            return result != null ? result.Month + ", " + result.Year : "Unknown";
        }
    }
}
