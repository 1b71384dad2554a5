/*
 * Exposes doctor management records through the generic repository and adds no queries of its own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorManagementRepository : GenericRepository<DoctorManagementEntity>, IDoctorManagementRepository
    {
        public DoctorManagementRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
