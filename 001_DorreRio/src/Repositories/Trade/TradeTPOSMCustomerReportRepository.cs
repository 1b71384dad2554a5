/*
 * Handles TPOSM customer report headers. It looks up one report by its Guid, saves one report, and
 * fetches the reports created on the device after a given moment.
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
    public class TradeTPOSMCustomerReportRepository : GenericRepository<TradeTPOSMCustomerEntity>, ITradeTPOSMCustomerReportRepository
    {
        public TradeTPOSMCustomerReportRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }

        public async Task<TradeTPOSMCustomerEntity> GetTradeTPOSMCustomerReportGuidAsync(Guid guid)
        {
            // Gives back the first report with this Guid, or null when none is stored.
            var entity = await FirstOrDefaultAsync(x => x.Guid == guid);
            return entity == null ? null : entity;
        }

        public async Task<bool> SaveTradeTPOSMCustomerReportAsync(TradeTPOSMCustomerEntity entity)
        {
            if (entity == null)
            {
                return true;
            }

           // A positive AddAsync result returns true, and zero or less returns false.
           var IsSuccess =  await AddAsync(entity);
            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeTPOSMCustomerEntity>> GetAllCustomerReportsAsync(DateTime? lastUpdatedAt)
        {
            // Null lastUpdatedAt becomes DateTime.MinValue, so all reports with a later
            // CreatedMobileDatetime come back. A report stamped exactly at lastUpdatedAt is
            // excluded by the strict >.
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }
    }
}
