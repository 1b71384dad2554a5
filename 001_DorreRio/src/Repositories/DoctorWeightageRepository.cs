/*
 * Gives doctor weightage records the shared storage operations of GenericRepository, passing its
 * database service straight to the base.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorWeightageRepository : GenericRepository<DoctorWeightageEntity>, IDoctorWeightageRepository
    {
        public DoctorWeightageRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
