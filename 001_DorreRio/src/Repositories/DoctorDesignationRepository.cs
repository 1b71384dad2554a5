/*
 * Exposes doctor designation records through the generic repository and adds no queries of its
 * own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorDesignationRepository : GenericRepository<DoctorDesignationEntity>, IDoctorDesignationRepository
    {
        public DoctorDesignationRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
