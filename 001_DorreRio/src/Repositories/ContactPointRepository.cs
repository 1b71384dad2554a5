/*
 * Exposes contact point entities through the generic repository's operations only, with no queries
 * of its own.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities.Schedule;

namespace DorreRio.Repositories
{
    public class ContactPointRepository : GenericRepository<ContactPointEntity>, IContactPointRepository
    {
        public ContactPointRepository(IDatabaseService databaseService) : base(databaseService) { }
    }
}
