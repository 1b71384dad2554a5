/*
 * Returns FMCG records that belong to the signed-in user and were created after a given time,
 * matching on the email held by the session service.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class FMCGRepository : GenericRepository<FMCGEntity>, IFMCGRepository
    {
        private readonly ISessionService _sessionService;

        public FMCGRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<FMCGEntity>> GetByDateAsync(DateTime time)
        {
            // The comparison is strict, so a record created exactly at time is left out.
            // CurrentUser is read while the query is built, so it must be set before this call.
            return await GetWhereAsync(x => x.EmailAddress == _sessionService.CurrentUser.EmailAddress 
            && x.CalculatedCreatedAt > time).ConfigureAwait(true);
        }
    }
}
