/*
 * Gives doctor style records the shared storage operations of GenericRepository, passing its
 * database service straight to the base.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorStyleRepository : GenericRepository<DoctorStyleEntity>, IDoctorStyleRepository
    {
        public DoctorStyleRepository(IDatabaseService databaseService) : base(databaseService) { }
    }
}
