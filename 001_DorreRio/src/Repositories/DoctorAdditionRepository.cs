/*
 * Fetches doctor addition rows whose UpdatedAt is strictly later than a given moment, using the
 * generic repository's GetAllWithChildrenAsync helper.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class DoctorAdditionRepository : GenericRepository<DoctorAdditionEntity>, IDoctorAdditionRepository
    {
        public DoctorAdditionRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<IEnumerable<DoctorAdditionEntity>> GetByDate(DateTime dateTime)
        {
            // The comparison is strict, so a row updated exactly at dateTime is left out. The true
            // flag is passed straight through to the base helper.
            return await GetAllWithChildrenAsync(da => da.UpdatedAt > dateTime, true);
        }
    }
}
