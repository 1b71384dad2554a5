/*
 * Repository contract for DoctorClassEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorClassRepository : IGenericRepository<DoctorClassEntity>
    {
    }
}
