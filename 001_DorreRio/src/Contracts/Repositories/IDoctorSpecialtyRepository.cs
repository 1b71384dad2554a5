/*
 * Repository contract for DoctorSpecialtyEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorSpecialtyRepository : IGenericRepository<DoctorSpecialtyEntity>
    {
    }
}
