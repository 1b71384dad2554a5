/*
 * Exposes doctor qualification records through the generic repository and adds no queries of its
 * own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorQualificationRepository : GenericRepository<DoctorQualificationEntity>,
    IDoctorQualificationRepository
    {
        public DoctorQualificationRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
