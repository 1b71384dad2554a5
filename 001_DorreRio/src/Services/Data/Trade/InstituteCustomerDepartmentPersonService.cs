/*
 * Reads institute customer department-person records from the local repository, one by guid or all
 * for a customer code, and maps them to InstituteCustomerDepartmentPersonDto through the inherited
 * mapper. These are the same records the institute call-report service turns into its
 * "department-person" label.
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
    public class InstituteCustomerDepartmentPersonService : DataServiceBase, IInstituteCustomerDepartmentPersonService
    {
        /// <summary>
        /// The HTTP client and session service are injected, but neither shown method uses them.
        /// </summary>
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly IInstituteCustomerDepartmentPersonRepository _instituteCustomerDepartmentPersonRepository;

        public InstituteCustomerDepartmentPersonService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService,
                                                   IInstituteCustomerDepartmentPersonRepository instituteCustomerDepartmentPersonRepository) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _instituteCustomerDepartmentPersonRepository = instituteCustomerDepartmentPersonRepository;
        }

        /// <summary>
        /// Maps the repository result for the guid directly. This method has no guard of its own
        /// for a missing record.
        /// </summary>
        public async Task<InstituteCustomerDepartmentPersonDto> GetInstituteCustomerDepartmentPersonByGuidAsync(Guid departmentPersonGuid)
        {
            var customerDepartmentPersonEntity = await _instituteCustomerDepartmentPersonRepository.GetInstituteCustomerDepartmentPersonByGuidAsync(departmentPersonGuid);
            return _mapper.Map<InstituteCustomerDepartmentPersonDto>(customerDepartmentPersonEntity);
        }

        /// <summary>
        /// Returns the mapped collection for the customer code as is. An empty result is not turned
        /// into null.
        /// </summary>
        public async Task<IEnumerable<InstituteCustomerDepartmentPersonDto>> GetInstituteCustomerDepartmentPersonCollectionAsync(string customerCode)
        {
            var departmentPersonCollection = await _instituteCustomerDepartmentPersonRepository.GetInstituteCustomerDepartmentPersonCollectionAsync(customerCode);
            return _mapper.Map<IEnumerable<InstituteCustomerDepartmentPersonDto>>(departmentPersonCollection);
        }
    }
}
