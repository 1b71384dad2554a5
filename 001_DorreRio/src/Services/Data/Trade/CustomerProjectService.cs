/*
 * Reads customer projects from the local repository, one by guid or all for a customer code, and
 * maps them to CustomerProjectDto. The HTTP client and session service are stored but not used by
 * the shown methods.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LanriZa.HttpClient;

namespace DorreRio.Services.Data.Trade
{
    public class CustomerProjectService : DataServiceBase, ICustomerProjectService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly ICustomerProjectRepository _customerProjectRepository;

        public CustomerProjectService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService,
                                      ICustomerProjectRepository customerProjectRepository) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _customerProjectRepository = customerProjectRepository;
        }

     

        /// <summary>
        /// Maps whatever the repository returns for the guid. This method adds no not-found
        /// handling.
        /// </summary>
        public async Task<CustomerProjectDto> GetCustomerProjectByGuidAsync(Guid customerProjectGuid)
        {
            var customerProjectEntity = await _customerProjectRepository.GetCustomerProjectByGuidAsync(customerProjectGuid);
            return _mapper.Map<CustomerProjectDto>(customerProjectEntity);
        }

        /// <summary>
        /// The collection is mapped as a whole, with no null-to-empty or empty-to-null conversion.
        /// </summary>
        public async Task<IEnumerable<CustomerProjectDto>> GetCustomerProjectCollectionAsync(string customerCode)
        {
            var projectCollection = await _customerProjectRepository.GetCustomerProjectCollectionAsync(customerCode);
            return _mapper.Map<IEnumerable<CustomerProjectDto>>(projectCollection);
        }
    }
}
