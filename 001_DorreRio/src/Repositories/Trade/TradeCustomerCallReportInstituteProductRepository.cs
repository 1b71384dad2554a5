/*
 * Stores the product lines of institute call reports in bulk and fetches the lines that belong to
 * a set of parent reports.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Trade
{
    public class TradeCustomerCallReportInstituteProductRepository : GenericRepository<TradeCustomerCallReportInstituteProductEntity>, ITradeCustomerCallReportInstituteProductRepository
    {
        public TradeCustomerCallReportInstituteProductRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }
        public async Task<bool> SaveTradeCustomerCallReportInstituteProduct(IEnumerable<TradeCustomerCallReportInstituteProductEntity> entity)
        {
            if (entity == null)
            {
                return false;
            }

           // The sequence is handed to AddAsync as it is. A positive result returns true, and a
           // null sequence returns false without touching the database.
           var IsSuccess =  await AddAsync(entity);

            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeCustomerCallReportInstituteProductEntity>> GetAllTradeCustomerCallReportInstituteAsync(List<Guid> guids)
        {
            // Keeps rows whose CustomerCallReportInstituteGuid is in guids. The order of guids has
            // no effect, and a guid listed twice does not duplicate rows.
            return await _entity.Where(r => guids.Contains(r.CustomerCallReportInstituteGuid)).ToListAsync();
        }
    }
}
