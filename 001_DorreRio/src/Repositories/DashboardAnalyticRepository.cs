/*
 * Reads dashboard analytic rows: either the rows for one field force email address, matched
 * against the territory sale officer column, or the latest update time across all rows.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class DashboardAnalyticRepository : GenericRepository<DashboardAnalyticEntity>, IDashboardAnalyticRepository
    {
        public DashboardAnalyticRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<IEnumerable<DashboardAnalyticEntity>> GetByFieldForceEmailAddress(string fieldForceEmailAddress)
        {
            return await GetWhereAsync(da => da.TerritorySaleOfficerEmailAddress == fieldForceEmailAddress).ConfigureAwait(false);
        }

        public async Task<DateTime> GetSaleClosingDateAsync()
        {
            // The newest UpdatedAt serves as the closing date; an empty table yields the device's
            // current time.
            return (await TableQuery().OrderByDescending(x => x.UpdatedAt).FirstOrDefaultAsync().ConfigureAwait(false))?.UpdatedAt ?? DateTime.Now;
        }
    }
}
