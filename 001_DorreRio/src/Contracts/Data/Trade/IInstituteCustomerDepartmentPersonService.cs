/*
 * Declares lookups of department persons at institute customers, either one person by GUID or all
 * persons listed under a customer code.
 */
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface IInstituteCustomerDepartmentPersonService
    {
        Task<InstituteCustomerDepartmentPersonDto> GetInstituteCustomerDepartmentPersonByGuidAsync(Guid departmentPersonGuid);

        Task<IEnumerable<InstituteCustomerDepartmentPersonDto>> GetInstituteCustomerDepartmentPersonCollectionAsync(string customerCode);
    }
}
