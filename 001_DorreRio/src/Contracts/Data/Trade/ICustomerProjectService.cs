/*
 * Declares customer project lookups, either one project by its GUID or all projects under a
 * customer code.
 */
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ICustomerProjectService
    {
        Task<CustomerProjectDto> GetCustomerProjectByGuidAsync(Guid customerProjectGuid);

        Task<IEnumerable<CustomerProjectDto>> GetCustomerProjectCollectionAsync(string customerCode);
    }
}
