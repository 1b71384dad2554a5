/*
 * Gives visit-purpose entities a repository that has only the generic operations inherited from
 * GenericRepository.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class VisitPurposeRepository : GenericRepository<VisitPurposeEntity>, IVisitPurposeRepository
    {
        public VisitPurposeRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
