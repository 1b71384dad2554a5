/*
 * Saves single PPOSM customer report rows and fetches those created on the device after a given
 * moment.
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
    public class TradePPOSMCustomerRepository : GenericRepository<TradePPOSMCustomerEntity>, ITradePPOSMCustomerRepository
    {
        public TradePPOSMCustomerRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }

        public async Task<bool> SaveTradePPOSMCustomerReportAsync(TradePPOSMCustomerEntity entity)
        {
            if (entity == null)
            {
                return true;
            }

           var isSuccess =  await AddAsync(entity);

            // A positive AddAsync result returns true, and zero or less returns false.
            return isSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradePPOSMCustomerEntity>> GetAllPPOSMCustomerAsync(DateTime? lastUpdatedAt)
        {
            var timestamp = lastUpdatedAt ?? DateTime.MinValue;
            // A missing lastUpdatedAt becomes DateTime.MinValue, so every row with a later
            // CreatedMobileDatetime is returned. The strict > leaves out a row stamped exactly at
            // lastUpdatedAt.
            return await _entity.Where(r => r.CreatedMobileDatetime > timestamp).ToListAsync();
        }
    }
}
