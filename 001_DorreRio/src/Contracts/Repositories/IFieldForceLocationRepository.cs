/*
 * Declares field force location storage with a read limited to active locations.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IFieldForceLocationRepository : IGenericRepository<FieldForceLocationEntity>
    {
        Task<IEnumerable<FieldForceLocationEntity>> GetActiveFieldForceLocationAsync();
    }
}
