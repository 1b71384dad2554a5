/*
 * Extends the generic repository for TradeCustomerCallReportInstituteProductEntity with a read for
 * a list of GUIDs and a bulk save that reports success as a bool.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCustomerCallReportInstituteProductRepository : IGenericRepository<TradeCustomerCallReportInstituteProductEntity>
    {
        /// <summary>
        /// Takes a List of GUIDs, not an IEnumerable, so callers holding another sequence type must
        /// materialize it first.
        /// </summary>
        Task<IEnumerable<TradeCustomerCallReportInstituteProductEntity>> GetAllTradeCustomerCallReportInstituteAsync(List<Guid> guids);

        Task<bool> SaveTradeCustomerCallReportInstituteProduct
    (
            IEnumerable<TradeCustomerCallReportInstituteProductEntity> entity);
    }
}
