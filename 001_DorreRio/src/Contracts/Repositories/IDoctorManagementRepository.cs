/*
 * Repository contract for DoctorManagementEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorManagementRepository : IGenericRepository<DoctorManagementEntity>
    {
    }
}
