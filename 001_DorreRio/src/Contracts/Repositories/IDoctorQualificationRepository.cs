/*
 * Repository contract for DoctorQualificationEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorQualificationRepository : IGenericRepository<DoctorQualificationEntity>
    {
    }
}
