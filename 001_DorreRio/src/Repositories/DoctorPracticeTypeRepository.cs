/*
 * Exposes doctor practice type records through the generic repository and adds no queries of its
 * own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorPracticeTypeRepository : GenericRepository<DoctorPracticeTypeEntity>, IDoctorPracticeTypeRepository
    {
        public DoctorPracticeTypeRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
