/*
 * Looks up an academic record by its code through the generic repository's filtered query. It
 * returns the first match, or null when nothing matches or the query throws; a thrown error is
 * reported to crash tracking.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class AcademicRepository : GenericRepository<AcademicEntity>, IAcademicRepository
    {
        public AcademicRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<AcademicEntity> GetByCodeAsync(string academicCode)
        {
            try
            {
                var entity = await GetWhereAsync(ac => ac.Code == academicCode);

                return entity.FirstOrDefault();
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }

            return null;
        }
    }
}
