using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;

namespace DorreRio.Repositories
{
    /// <summary>
    /// Exposes doctor schedule day records through the generic repository and adds no queries of
    /// its own.
    /// </summary>
    public class DoctorScheduleDayRepository : GenericRepository<DoctorScheduleDaysEntity>, IDoctorScheduleDayRepository
    {
        public DoctorScheduleDayRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }
    }
}
