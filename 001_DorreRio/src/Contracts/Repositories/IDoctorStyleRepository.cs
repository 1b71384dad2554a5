/*
 * Repository contract for DoctorStyleEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorStyleRepository : IGenericRepository<DoctorStyleEntity>
    {
    }
}
