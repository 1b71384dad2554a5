/*
 * Loads customer projects for the current session user: either one project by its Guid, or all of
 * a customer's projects sorted by project name. Both queries keep only active rows whose AppUserId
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
    public class CustomerProjectRepository : GenericRepository<CustomerProjectEntity>, ICustomerProjectRepository
    {
        private readonly ISessionService _sessionService;
        public CustomerProjectRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService) 
        {
            _sessionService = sessionService;
        }

        public async Task<CustomerProjectEntity> GetCustomerProjectByGuidAsync(Guid? projectGuid)
        {
            // Returns null when no active project with this Guid belongs to the current user.
            return await FirstOrDefaultAsync(d => d.IsActive == true && d.Guid == projectGuid && d.AppUserId == _sessionService.CurrentUser.AppUserId);
        }

        public async Task<IEnumerable<CustomerProjectEntity>> GetCustomerProjectCollectionAsync(string customerCode)
        {
            // The sort is applied before the filter, but both run in the same query, so the result
            // is the customer's active projects in ProjectName order.
            return await TableQuery().OrderBy(x => x.ProjectName).Where(dst => dst.IsActive == true && dst.AppUserId == _sessionService.CurrentUser.AppUserId && dst.CustomerCode == customerCode).ToListAsync().ConfigureAwait(false);
        }
    }
}
