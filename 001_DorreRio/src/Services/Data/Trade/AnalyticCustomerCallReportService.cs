/*
 * Reads customer call reports for a field-force user and date from the local repository, and posts
 * new reports to the remote API. Reads map query results to AnalyticCustomerCallReportDto through
 * the inherited mapper. Distinct report dates pass straight through. Saving maps the create DTO to
 * a SaveCustomerCallReportRequest, posts it to the "trade/customercallreport" endpoint under the
 * session's API base, and reports success from the HTTP status alone.
 */
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System.Threading.Tasks;
using System.Collections.Generic;
using LanriZa.HttpClient;
using DorreRio.Contracts.Data.Trade;
using System;
using DorreRio.Contracts.General;
using System.Linq;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models;
using DorreRio.Models.QueryResults;

namespace DorreRio.Services.Data.Trade
{
    public class AnalyticCustomerCallReportService : DataServiceBase, IAnalyticCustomerCallReportService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly IAnalyticCustomerCallReportRepository _analyticCustomerCallReportRepository;

        public AnalyticCustomerCallReportService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService,
                                                 IAnalyticCustomerCallReportRepository analyticCustomerCallReportRepository) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _analyticCustomerCallReportRepository = analyticCustomerCallReportRepository;
        }

        public async Task<IEnumerable<AnalyticCustomerCallReportDto>> GetAnalyticCustomerCallReportAsync(string fieldForceEmailAddress, DateTime selectedDate)
        {
            var customerCallReport = await _analyticCustomerCallReportRepository.GetAnalyticCustomerCallReportAsync(fieldForceEmailAddress, selectedDate);
            // Null and empty results both return null, so callers check for null rather than an
            // empty sequence.
            if (customerCallReport == null || customerCallReport.Count() == 0)
            {
                return null;
            }
            return _mapper.Map<IEnumerable<AnalyticCustomerCallReportDto>>(customerCallReport);
        }

        public async Task<IEnumerable<DateList>> GetCustomerCallReportDistinctDate(string fieldForceEmail)
        {
            return await _analyticCustomerCallReportRepository.GetCustomerCallReportDistinctDate(fieldForceEmail);
        }

        /// <summary>
        /// Success means a 2xx status. The response body is ignored, so no server-assigned data
        /// comes back to the caller.
        /// </summary>
        public async Task<bool> SaveCustomerCallReportAsync(CustomerCallReportCreateDto reportingDetail)
        {
            var request = _mapper.Map<SaveCustomerCallReportRequest>(reportingDetail);
            var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("trade/customercallreport"), request);

            return response.IsSuccessStatusCode;
        }
    }
}
