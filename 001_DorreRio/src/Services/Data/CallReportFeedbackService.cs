/*
 * Serves call-report feedback from two places: stored feedback rows and their list values come
 * from local repositories, while per-field-force feedback values are fetched from, and new
 * feedback is posted to, the remote "feedBack" endpoint. Every result passes through the mapper
 * given to the base class to become a DTO. Both remote calls resolve the same route through the
 * session service. The values query also carries the signed-in user's email and level code, read
 * from that service.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Feedback;
using DorreRio.Models.Requests.Feedback;
using DorreRio.Models.Response.Feedback;
using DorreRio.Services.Data.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanriZa.HttpClient;

namespace DorreRio.Services.Data
{
    public class CallReportFeedbackService : DataServiceBase, ICallReportFeedbackService
    {
        private readonly ICallReportFeedbackRepository _callReportFeedbackRepository;
        private readonly ICallReportFeedbackListValueRepository _callReportFeedbackListValueRepository;
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;

        public CallReportFeedbackService(IMapper mapper, ICallReportFeedbackRepository callReportFeedbackRepository,
            ICallReportFeedbackListValueRepository callReportFeedbackListValueRepository, IHttpClientService httpClientService,
            ISessionService sessionService) : base(mapper)
        {
            _callReportFeedbackRepository = callReportFeedbackRepository;
            _callReportFeedbackListValueRepository = callReportFeedbackListValueRepository;
            _httpClientService = httpClientService;
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<CallReportFeedbackDto>> GetAllFeedbacksAsync()
        {
            var entities = await _callReportFeedbackRepository.GetAllFeedbacksAsync();
            return _mapper.Map<IEnumerable<CallReportFeedbackDto>>(entities);
        }

        public async Task<IEnumerable<CallReportFeedbackListValueDto>> GetFeedbackListValuesAsync()
        {
            var callReportFeedbackList = await _callReportFeedbackListValueRepository.GetAllFeedbacksListValueAsync();
            return _mapper.Map<IEnumerable<CallReportFeedbackListValueDto>>(callReportFeedbackList);
        }

        /// <summary>
        /// Builds a query naming both the field-force member being asked about and the current
        /// session user, so CurrentUser has to be set before this is called.
        /// </summary>
        public async Task<IEnumerable<CallReportFeedbackValueDto>> GetFeedbackValuesAsync(string fieldForceEmail, string levelCode)
        {
            var getFeedbackValuesRequest = new GetFeedbackValuesRequest
            {
                FieldForceEmailAddress = fieldForceEmail,
                FieldForceLevelCode = levelCode,
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                UserLevelCode = _sessionService.CurrentUser.LevelCode
            };
            var feedbackValueResponse = await _httpClientService.GetAsync<IEnumerable<CallReportFeedbackValueResponse>>(_sessionService.GetApiVNextUri("feedBack"),
                                            getFeedbackValuesRequest);
            // A null or empty reply yields null rather than an empty sequence, so callers have to
            // test for null.
            if (feedbackValueResponse == null || !feedbackValueResponse.Any()) return null;
            return _mapper.Map<IEnumerable<CallReportFeedbackValueDto>>(feedbackValueResponse);
        }

        public async Task<bool> SaveFeedbackAsync(FeedbackCreateDto feedbackCreateDto)
        {
            // The save uses the same route as the read and differs only in being a POST.
            var feedback = _mapper.Map<SaveFeedBackRequest>(feedbackCreateDto);
            var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("feedBack"), feedback);
            // Only the status flag is kept. The response body is dropped, and a non-success status
            // comes back as false rather than as an exception.
            return response.IsSuccessStatusCode;
        }
    }
}
