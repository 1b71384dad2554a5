/*
 * Sends a new expense to the remote API. The DTO is mapped to a request and posted to the
 * "travellingexpense/expense" route, which the session service resolves. Nothing comes back to the
 * caller.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Models.Requests.Expense;
using DorreRio.Services.Data.Base;
using System;
using System.Threading.Tasks;
using LanriZa.HttpClient;

namespace DorreRio.Services.Data
{
    public class ExpenseService : DataServiceBase, IExpenseService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;

        public ExpenseService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService) : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
        }

        public async Task SaveExpenseAsync(ExpenseCreateDto expense)
        {
            var request = _mapper.Map<SaveExpenseRequest>(expense);
            Uri apiUrl = _sessionService.GetApiVNextUri("travellingexpense/expense");
            // The response is not read, so a non-success status is not reported from here.
            await _httpClientService.PostAsync(apiUrl, request);
        }
    }
}
