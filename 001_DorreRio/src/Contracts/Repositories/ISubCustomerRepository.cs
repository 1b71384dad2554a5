/*
 * Extends the generic repository for SubCustomerEntity with a listing by customer code. It adds
 * single lookups by nullable GUID or by sub-customer code.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface ISubCustomerRepository: IGenericRepository<SubCustomerEntity>
    {
        Task<IEnumerable<SubCustomerEntity>> GetSubCustomerCollectionAsync(string customerCode);
        Task<SubCustomerEntity> GetSubCustomerByGuidAsync(
            Guid? subCustomerGuid);
        Task<SubCustomerEntity> GetSubCustomerByCodeAsync(
            string subCustomerCode);
    }
}
