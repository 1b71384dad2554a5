/*
 * Loads institute customer department persons for the current session user, either one by its Guid
 * or every person of a customer. Both queries keep only active rows whose AppUserId matches the
 * current user, and the AppUserId is read at each call.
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
    public class InstituteCustomerDepartmentPersonRepository : GenericRepository<InstituteCustomerDepartmentPersonEntity>, IInstituteCustomerDepartmentPersonRepository
    {
        private readonly ISessionService _sessionService;
        public InstituteCustomerDepartmentPersonRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }
        public async Task<InstituteCustomerDepartmentPersonEntity> GetInstituteCustomerDepartmentPersonByGuidAsync(Guid? departmentPersonGuid)
        {
            // Returns null when no active person with this Guid belongs to the current user.
            return await FirstOrDefaultAsync(d => d.IsActive == true && d.Guid == departmentPersonGuid && d.AppUserId == _sessionService.CurrentUser.AppUserId);
        }

        public async Task<IEnumerable<InstituteCustomerDepartmentPersonEntity>> GetInstituteCustomerDepartmentPersonCollectionAsync(string customerCode)
        {
            // Returns the active persons of the given customer code that belong to the current
            // user; the two OrderBy calls sort by DepartmentName and PersonName.
            return await TableQuery().OrderBy(x => x.DepartmentName).OrderBy(x => x.PersonName).Where(dst => dst.IsActive == true && dst.AppUserId == _sessionService.CurrentUser.AppUserId && dst.CustomerCode == customerCode).ToListAsync().ConfigureAwait(false);
        }
    }
}
