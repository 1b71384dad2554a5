/*
 * Reads sub-customers from the local repository and maps them to SubCustomerDto. Lookups can be a
 * single record by guid, a single record by code, or all sub-customers under a parent customer
 * code.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanriZa.HttpClient;
using DorreRio.Entities.Trade;

namespace DorreRio.Services.Data.Trade
{
    public class SubCustomerService : DataServiceBase, ISubCustomerService
    {
        /// <summary>
        /// Stored alongside the repository, but not used by the shown lookups.
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly ISubCustomerRepository _subCustomerRepository;

        public SubCustomerService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService,
                                    ISubCustomerRepository subCustomerRepository) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _subCustomerRepository = subCustomerRepository;
        }


        /// <summary>
        /// Maps the repository result directly, with no not-found handling here.
        /// </summary>
        public async Task<SubCustomerDto> GetSubCustomerByGuidAsync(Guid subCustomerGuid)
        {
            var subCustomerEntity = await _subCustomerRepository.GetSubCustomerByGuidAsync(subCustomerGuid);
            return _mapper.Map<SubCustomerDto>(subCustomerEntity);
        }
        /// <summary>
        /// Same as the guid lookup, but keyed by the sub-customer code.
        /// </summary>
        public async Task<SubCustomerDto> GetSubCustomerByCodeAsync(string subCustomerCode)
        {
            var subCustomerEntity = await _subCustomerRepository.GetSubCustomerByCodeAsync(subCustomerCode);
            return _mapper.Map<SubCustomerDto>(subCustomerEntity);
        }

        /// <summary>
        /// The parent customer code selects the sub-customers. The result is mapped without
        /// changing null or empty results.
        /// </summary>
        public async Task<IEnumerable<SubCustomerDto>> GetSubCustomerCollectionAsync(string customerCode)
        {
            var subCustomerCollection = await _subCustomerRepository.GetSubCustomerCollectionAsync(customerCode);
            return _mapper.Map<IEnumerable<SubCustomerDto>>(subCustomerCollection);
        }
    }
}
