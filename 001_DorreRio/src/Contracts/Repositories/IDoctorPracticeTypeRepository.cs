/*
 * Repository contract for DoctorPracticeTypeEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorPracticeTypeRepository : IGenericRepository<DoctorPracticeTypeEntity>
    {
    }
}
