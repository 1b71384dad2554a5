/*
 * Reads institute customer call reports for one field-force user and date, and sends new ones to
 * the remote API. Reading loads raw query results from the repository and fills in display fields
 * per record. The senior-accompanied and remark names come from code lookups. The
 * department-person label and project name come from guid lookups. The records are then mapped to
 * DTOs, newest first. Distinct report dates come from the same repository. Saving maps the create
 * DTO to a request and posts it to the "institutecustomer" endpoint.
 */
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System.Threading.Tasks;
using System.Collections.Generic;
using LanriZa.HttpClient;
using System;
using System.Linq;
using DorreRio.Contracts.Repositories;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Entities.Trade;

namespace DorreRio.Services.Data.Trade
{
    public class AnalyticCustomerCallReportInstituteService : DataServiceBase, IAnalyticCustomerCallReportInstituteService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IRemarkRepository _remarkRepository;
        private readonly ICustomerProjectRepository _customerProjectRepository;
        private readonly IInstituteCustomerDepartmentPersonRepository _instituteCustomerDepartmentPersonRepository;
        private readonly IAnalyticCustomerCallReportInstituteRepository _analyticCustomerCallReportInstituteRepository;

        public AnalyticCustomerCallReportInstituteService(IMapper mapper,
               IHttpClientService httpClientService, ISessionService sessionService,
               IRemarkRepository remarkRepository, IInstituteCustomerDepartmentPersonRepository instituteCustomerDepartmentPersonRepository,
               ISeniorAccompaniedRepository seniorAccompaniedRepository, ICustomerProjectRepository customerProjectRepository,
               IAnalyticCustomerCallReportInstituteRepository analyticCustomerCallReportInstituteRepository) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _remarkRepository = remarkRepository;
            _customerProjectRepository = customerProjectRepository;
            _instituteCustomerDepartmentPersonRepository = instituteCustomerDepartmentPersonRepository;
            _analyticCustomerCallReportInstituteRepository = analyticCustomerCallReportInstituteRepository;
        }
        public async Task<IEnumerable<AnalyticCustomerCallReportInstituteDto>> GetAnalyticCustomerCallReportInstituteAsync(string fieldForceEmailAddress, DateTime selectedDate)
        {
            // A null or empty repository result makes the method return null before any lookups
            // run.
            var customerCallReportInstitute = await _analyticCustomerCallReportInstituteRepository.GetAnalyticCustomerCallReporInstitutetAsync(fieldForceEmailAddress, selectedDate);

            if (customerCallReportInstitute == null || customerCallReportInstitute.Count() == 0)
            {
                return null;
            }
            List<AnalyticCustomerCallReportInstituteQueryResult> _customerCallReportInstitute = new List<AnalyticCustomerCallReportInstituteQueryResult>();
            if (customerCallReportInstitute == null || !customerCallReportInstitute.Any())
            {
                return null;
            }

            // The lookups are awaited one after another, for each record in turn. A list of N
            // reports can cost up to four repository round trips per record, about 4N in all.
            foreach (var tempReport in customerCallReportInstitute)
            {
                AnalyticCustomerCallReportInstituteQueryResult _temp = new AnalyticCustomerCallReportInstituteQueryResult();

                _temp = tempReport;
                // A name is looked up only when its code is non-null. A null code leaves the
                // display field null.
                _temp.SeniorAccompanied = _temp.SeniorAccompaniedCode != null ? await _seniorAccompaniedRepository.GetNameByCodeAsync(_temp.SeniorAccompaniedCode) : null;
                _temp.Remarks = _temp.RemarksCode != null ? await _remarkRepository.GetNameByCodeAsync(_temp.RemarksCode) : null;
                if (_temp.DepartmentWithPersonGuid != null || _temp.DepartmentWithPersonGuid != Guid.Empty)
                {
                    // The label joins the department and person names with a hyphen: department
                    // "Surgery" and person "Ali" give "Surgery-Ali". When the lookup returns no
                    // entity, the label is null.
                    InstituteCustomerDepartmentPersonEntity _tempPersons = await _instituteCustomerDepartmentPersonRepository.GetInstituteCustomerDepartmentPersonByGuidAsync(_temp.DepartmentWithPersonGuid);
                    _temp.DepartmentPerson = _tempPersons != null ? _tempPersons.DepartmentName + "-" + _tempPersons.PersonName : null;
                }
                if (_temp.ProjectGuid != null || _temp.ProjectGuid != Guid.Empty)
                {
                    // When the project lookup returns no entity, ProjectName is null.
                    CustomerProjectEntity projectEntity = await _customerProjectRepository.GetCustomerProjectByGuidAsync(_temp.ProjectGuid);
                    _temp.ProjectName = projectEntity != null ? projectEntity.ProjectName : null;
                }

                _customerCallReportInstitute.Add(_temp);
            }
            // Ordering happens after mapping, on the DTO's CreatedMobileDatetime, newest first.
            // The returned object is the ordered sequence over the materialized list.
            return _mapper.Map<IEnumerable<AnalyticCustomerCallReportInstituteDto>>(_customerCallReportInstitute).ToList().OrderByDescending(x => x.CreatedMobileDatetime);
        }

        public async Task<IEnumerable<DateList>> GetCustomerCallReportInstituteDistinctDate(string fieldForceEmail)
        {
            // Passes straight through to the repository.
            return await _analyticCustomerCallReportInstituteRepository.GetCustomerCallReportInstituteDistinctDate(fieldForceEmail);
        }

        /// <summary>
        /// The result is only the HTTP status check, true for a 2xx response. The response body is
        /// not read.
        /// </summary>
        public async Task<bool> SaveCustomerCallReportInstituteAsync(CustomerCallReportInstituteCreateDto reportingDetail)
        {
            var request = _mapper.Map<DorreRio.Models.Requests.Trade.SaveCustomerCallReportInstituteRequest>(reportingDetail);
            var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("institutecustomer"), request);

            return response.IsSuccessStatusCode;
        }
    }
}
