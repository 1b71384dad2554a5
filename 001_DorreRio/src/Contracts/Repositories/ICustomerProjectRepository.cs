/*
 * Declares customer project storage: all projects for a customer code, or one project by GUID,
 * where the GUID parameter is nullable here.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ICustomerProjectRepository : IGenericRepository<CustomerProjectEntity>
    {
        Task<IEnumerable<CustomerProjectEntity>> GetCustomerProjectCollectionAsync(string customerCode);

        Task<CustomerProjectEntity> GetCustomerProjectByGuidAsync(Guid? projectGuid);
    }
}
