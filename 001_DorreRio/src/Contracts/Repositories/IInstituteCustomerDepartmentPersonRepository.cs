/*
 * Binds the generic repository to InstituteCustomerDepartmentPersonEntity and adds two reads: a
 * collection for one customer code, and a single entity for a GUID.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IInstituteCustomerDepartmentPersonRepository : IGenericRepository<InstituteCustomerDepartmentPersonEntity>
    {
        Task<IEnumerable<InstituteCustomerDepartmentPersonEntity>> GetInstituteCustomerDepartmentPersonCollectionAsync(string customerCode);
        /// <summary>
        /// The GUID parameter is nullable, so a caller may pass null without converting first.
        /// </summary>
        Task<InstituteCustomerDepartmentPersonEntity> GetInstituteCustomerDepartmentPersonByGuidAsync(
    Guid? departmentPersonGuid);
    }
}
