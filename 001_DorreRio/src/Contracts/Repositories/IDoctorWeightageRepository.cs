/*
 * Repository contract for DoctorWeightageEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorWeightageRepository : IGenericRepository<DoctorWeightageEntity>
    {
    }
}
