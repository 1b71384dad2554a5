/*
 * Declares dashboard analytic storage, read per field force email, plus a query that returns the
 * sale closing date as a non-nullable DateTime.
 */
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IDashboardAnalyticRepository : IGenericRepository<DashboardAnalyticEntity>
    {
        Task<IEnumerable<DashboardAnalyticEntity>> GetByFieldForceEmailAddress(string fieldForceEmailAddress);

        Task<DateTime> GetSaleClosingDateAsync();
    }
}
