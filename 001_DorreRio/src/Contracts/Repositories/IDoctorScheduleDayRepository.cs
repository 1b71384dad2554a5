/*
 * Repository contract for DoctorScheduleDaysEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorScheduleDayRepository : IGenericRepository<DoctorScheduleDaysEntity>
    {
    }
}
