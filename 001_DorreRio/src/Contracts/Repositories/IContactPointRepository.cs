/*
 * Repository contract for ContactPointEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities.Schedule;

namespace DorreRio.Contracts.Repositories
{
    public interface IContactPointRepository : IGenericRepository<ContactPointEntity>
    {
    }
}
