/*
 * Reads stock reports for a field-force user and date, by customer and by product, and returns
 * distinct report dates, all straight from the repository. It also posts a batch of new stock
 * reports to the remote API. The repository already yields DTOs, so the mapper is used only on the
 * save path.
 */
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Services.Data.Base;
using AutoMapper;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using LanriZa.HttpClient;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Contracts.General;
using DorreRio.Models;


namespace DorreRio.Services.Data.Trade
{
    public class AnalyticTradeStockReportReportService : DataServiceBase, IAnaylticTradeStockReportService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly IAnalyticTradeStockReportRepository _analyticTradeStockReportRepository;
        private readonly ISessionService _sessionService;



        public AnalyticTradeStockReportReportService(IMapper mapper, IHttpClientService httpClientService, IAnalyticTradeStockReportRepository analyticTradeStockReportRepository,
                                               ISessionService sessionService) : base(mapper)
        {
            _httpClientService = httpClientService;
            _analyticTradeStockReportRepository = analyticTradeStockReportRepository;
            _sessionService = sessionService;
        }

        /// <summary>
        /// Unlike the call-report services, these reads do not turn an empty result into null.
        /// Callers get whatever the repository returns.
        /// </summary>
        public async Task<IEnumerable<AnalyticStockReportCustomerDto>> GetStockReportCustomerByDate(string fieldForceEmailAddress, DateTime selectedDate)
        {
            return await _analyticTradeStockReportRepository.GetStockReportCustomerByDate(fieldForceEmailAddress, selectedDate);
        }

        public async Task<IEnumerable<AnalyticStockReportProductDto>> GetStockReportCustomerProductByDate(string fieldForceEmailAddress, DateTime selectedDate)
        {
            return await _analyticTradeStockReportRepository.GetStockReportCustomerProductByDate(fieldForceEmailAddress, selectedDate);
        }


        public async Task<IEnumerable<DateList>> GetStockReportDistinctDate(string fieldForceEmail)
        {
            return await _analyticTradeStockReportRepository.GetStockReportDistinctDate(fieldForceEmail);
        }

        public async Task<bool> SaveStockReportAsync(IEnumerable<StockReportCreateDto> reports)
        {
            // The whole batch is mapped and sent in one POST, so the server receives every report
            // in a single request.
            var request = _mapper.Map<IEnumerable<SaveStockReportRequest>>(reports);
            var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("trade/stockreport"), request);

            // Success is judged only by the status code, so one true or false covers the whole
            // batch.
            return response.IsSuccessStatusCode;
        }
    }
}
