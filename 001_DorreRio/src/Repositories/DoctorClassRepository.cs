/*
 * Exposes doctor class records through the generic repository and adds no queries of its own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorClassRepository : GenericRepository<DoctorClassEntity>, IDoctorClassRepository
    {
        public DoctorClassRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
