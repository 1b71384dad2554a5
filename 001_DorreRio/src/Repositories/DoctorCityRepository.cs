/*
 * Exposes doctor city records through the generic repository and adds no queries of its own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    public class DoctorCityRepository : GenericRepository<DoctorCityEntity>, IDoctorCityRepository
    {
        public DoctorCityRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
