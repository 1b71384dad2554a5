/*
 * Loads sub-customers for the current session user: one by Guid, one by code, or all of a
 * customer's sub-customers sorted by name. Every query keeps only active rows whose AppUserId
 * matches the current user.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories.Trade
{
    public class SubCustomerRepository : GenericRepository<SubCustomerEntity>, ISubCustomerRepository
    {
        private readonly ISessionService _sessionService;
        public SubCustomerRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<SubCustomerEntity> GetSubCustomerByGuidAsync(Guid? subCustomerGuid)
        {
            // Returns null when no active sub-customer with this Guid belongs to the current user.
            return await FirstOrDefaultAsync(d => d.IsActive == true && d.Guid == subCustomerGuid && d.AppUserId == _sessionService.CurrentUser.AppUserId);
        }

        public async Task<SubCustomerEntity> GetSubCustomerByCodeAsync(string subCustomerCode)
        {
            // Applies the same filters as the Guid lookup but matches on Code instead.
            return await FirstOrDefaultAsync(d => d.IsActive == true && d.Code == subCustomerCode && d.AppUserId == _sessionService.CurrentUser.AppUserId);
        }

        public async Task<IEnumerable<SubCustomerEntity>> GetSubCustomerCollectionAsync(string customerCode)
        {
            // Returns the customer's active sub-customers for the current user, ordered by Name.
            return await TableQuery().OrderBy(x => x.Name).Where(dst => dst.IsActive == true && dst.AppUserId == _sessionService.CurrentUser.AppUserId && dst.CustomerCode == customerCode).ToListAsync().ConfigureAwait(false);
        }
    }
}
