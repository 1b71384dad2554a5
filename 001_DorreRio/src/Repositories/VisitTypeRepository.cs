/*
 * Provides the visit types available to the session user, reading the AppUserId from the session
 * at each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class VisitTypeRepository : GenericRepository<VisitTypeEntity>, IVisitTypeRepository
    {
        private readonly ISessionService _sessionService;

        public VisitTypeRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<VisitTypeEntity>> GetAllVisitTypesAsync()
        {
            // Returns only active types owned by the current user, with no ordering applied.
            return await TableQuery().Where(type => type.AppUserId == _sessionService.CurrentUser.AppUserId && type.IsActive == true).ToListAsync();
        }
    }
}
