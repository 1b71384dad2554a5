/*
 * Handles the TPOSM product lines of a customer report. It looks up one line by its Guid, saves
 * one line, and lists all lines of a parent report by TPOSMReportGuid.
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
    public class TradeTPOSMCustomerProductReportRepository : GenericRepository<TradeTPOSMCustomerProductEntity>, ITradeTPOSMCustomerProductReportRepository
    {
        public TradeTPOSMCustomerProductReportRepository(IDatabaseService databaseService) : base(databaseService)
        {

        }

        public async Task<TradeTPOSMCustomerProductEntity> GetTradeTPOSMCustomerProductReportGuidAsync(Guid guid)
        {
            // FirstOrDefaultAsync yields null when no row has this Guid, and that null goes
            // straight back to the caller.
            var entity = await FirstOrDefaultAsync(x => x.Guid == guid);
            return entity == null ? null : entity;
        }

        public async Task<bool> SaveTradeTPOSMCustomerProductReportAsync(TradeTPOSMCustomerProductEntity entity)
        {
            if (entity == null)
            {
                return true;
            }
            
           // A positive AddAsync result returns true, and zero or less returns false.
           var IsSuccess =  await AddAsync(entity);
            return IsSuccess > 0 ? true : false;
        }

        public async Task<IEnumerable<TradeTPOSMCustomerProductEntity>> GetAllCustomerReportProductsAsync(Guid guid)
        {
            // Returns every line whose TPOSMReportGuid equals guid; an unknown guid gives an empty
            // list.
            return await _entity.Where(product => product.TPOSMReportGuid == guid).ToListAsync();
        }
    }
}
