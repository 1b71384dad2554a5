/*
 * Loads expense miscellaneous heads for the signed-in user from one of two sources. The filtered
 * method asks the remote API, passing the session user's email address and level code, and keeps
 * only active items. The other method reads the local repository keyed by the session user's
 * AppUserId. Both methods read ISessionService.CurrentUser, so a user must be in session before
 * either runs. Both map results to MiscellaneousHeadDto through the _mapper inherited from
 * DataServiceBase, and both return null rather than an empty sequence when the source yields
 * nothing.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Models.Queries.Expense;
using DorreRio.Models.Requests.Expense;
using DorreRio.Services.Data.Base;
using LanriZa.HttpClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreRio.Models.Response;
using System.Linq;

namespace DorreRio.Services.Data
{
    public class MiscellaneousHeadService : DataServiceBase, IMiscellaneousHeadService
    {
        private readonly IMiscellaneousHeadRepository _miscellaneousHeadRepository;
        private readonly ISessionService _sessionService;
        private readonly IHttpClientService _httpClientService;
        public MiscellaneousHeadService(IMapper mapper, IMiscellaneousHeadRepository miscellaneousHeadRepository,
                                         ISessionService sessionService, IHttpClientService httpClientService) : base(mapper)
        {
            _miscellaneousHeadRepository = miscellaneousHeadRepository;
            _sessionService = sessionService;
            _httpClientService = httpClientService;
        }


        public async Task<IEnumerable<MiscellaneousHeadDto>> GetAllMiscellaneousHeadsAsyncFiltered()
        {
            // The API request carries the user's identity in its body, built from the current
            // session user.
            var request = new GetMiscellaneousHeadsRequest()
            {
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                UserLevelCode = _sessionService.CurrentUser.LevelCode
            };
            var response = await _httpClientService.GetAsync<IEnumerable<MiscellaneousItemResponse>>(_sessionService.GetApiVNextUri($"travellingExpense/miscellaneousHeads"), request);

            // Null and empty responses both return null. The active filter runs after this check,
            // so a response whose items are all inactive returns an empty sequence, not null.
            if (response == null || response.Count() == 0)
            {
                return null;
            }
            try
            {
                // The IsActive filter is applied before mapping, so inactive heads never reach the
                // DTO list.
                return _mapper.Map<IEnumerable<MiscellaneousHeadDto>>(response.Where(x => x.IsActive));
            }
            catch (Exception)
            {
                throw;
            }
        }
        public async Task<IEnumerable<MiscellaneousHeadDto>> GetAllMiscellaneousHeadsAsync()
        {
            // The local query is scoped only by AppUserId.
            var query = new GetMiscellaneousHeadsQuery
            {
                AppUserId = _sessionService.CurrentUser.AppUserId,
            };

            var miscellaneousHeads = await _miscellaneousHeadRepository.GetAllMiscellaneousHeadsAsync(query);

            // Null and empty repository results both return null, so callers must handle null
            // rather than an empty collection.
            if (miscellaneousHeads == null || miscellaneousHeads.Count() == 0)
            {
                return null;
            }

            return _mapper.Map<IEnumerable<MiscellaneousHeadDto>>(miscellaneousHeads);
        }


    }


}
