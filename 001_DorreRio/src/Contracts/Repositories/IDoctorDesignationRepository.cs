/*
 * Repository contract for DoctorDesignationEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorDesignationRepository : IGenericRepository<DoctorDesignationEntity>
    {
    }
}
