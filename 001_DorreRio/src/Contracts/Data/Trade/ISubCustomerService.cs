/*
 * Declares sub-customer lookups by GUID or by sub-customer code, plus all sub-customers that
 * belong to a parent customer code.
 */
using DorreRio.Models.Dtos.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ISubCustomerService
    {
        Task<SubCustomerDto> GetSubCustomerByGuidAsync(Guid subCustomerGuid);

        Task<SubCustomerDto> GetSubCustomerByCodeAsync(string subCustomerCode);

        Task<IEnumerable<SubCustomerDto>> GetSubCustomerCollectionAsync(string customerCode);
    }
}
