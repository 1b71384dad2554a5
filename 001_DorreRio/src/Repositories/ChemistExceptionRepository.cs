/*
 * Queries chemist exception records for the current session user. GetByDateAsync reads the email
 * address from the session service when the filter runs, and returns that user's rows created
 * strictly after the given time.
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
    public class ChemistExceptionRepository : GenericRepository<ChemistExceptionEntity>, IChemistExceptionRepository
    {
        private readonly ISessionService _sessionService;
        
        public ChemistExceptionRepository(IDatabaseService databaseService,
                                          ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<ChemistExceptionEntity>> GetByDateAsync(DateTime time)
        {
            return await GetWhereAsync(x => x.EmailAddress == _sessionService.CurrentUser.EmailAddress && x.CalculatedCreatedAt > time).ConfigureAwait(true);
        }
    }
}
