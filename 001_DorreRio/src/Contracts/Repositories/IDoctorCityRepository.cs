/*
 * Repository contract for DoctorCityEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorCityRepository : IGenericRepository<DoctorCityEntity>
    {
    }
}
