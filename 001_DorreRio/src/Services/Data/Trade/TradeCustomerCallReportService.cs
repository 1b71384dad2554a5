/*
 * Maps customer call report DTOs to entities for saving, and maps stored reports back to upload
 * requests, all through one repository. There are no child rows here. Saving is a single
 * repository call, and both reads are a fetch followed by one mapping with no extra lookups. Reads
 * return null rather than an empty sequence when the repository has nothing, so callers must
 * null-check.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeCustomerCallReportService : DataServiceBase, ITradeCustomerCallReportService
    {
        #region Fields

        private readonly ITradeCustomerCallReportRepository _tradeCustomerCallReportRepository;

        #endregion Fields

        #region Constructors

        public TradeCustomerCallReportService(
            IMapper mapper,
            ITradeCustomerCallReportRepository tradeCustomerCallReportRepository) : base(mapper)
        {
            _tradeCustomerCallReportRepository = tradeCustomerCallReportRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeCustomerCallReportAsync(CustomerCallReportCreateDto requests)
        {
            var tradeCustomerCallReportCreateEntity = _mapper.Map<TradeCustomerCallReportEntity>(requests);
            // A null mapping result returns false without calling the repository.
            if (tradeCustomerCallReportCreateEntity == null)
                return false;
            return await _tradeCustomerCallReportRepository.SaveTradeCustomerCallReport(tradeCustomerCallReportCreateEntity);
        }

        public async Task<IEnumerable<SaveCustomerCallReportRequest>> GetSaveTradeCustomerCallReportRequest(System.DateTime? lastUpdatedAt = null)
        {
            // lastUpdatedAt passes straight through, so whether null means no filter is decided by
            // the repository.
            var reports = await _tradeCustomerCallReportRepository.GetAllTradeCustomerCallReportAsync(lastUpdatedAt);

            // A null or empty result is reported as null, not as an empty sequence.
            if (reports == null || !reports.Any())
                return null;

            return _mapper.Map<IEnumerable<SaveCustomerCallReportRequest>>(reports);
        }

        public async Task<IEnumerable<SaveCustomerCallReportRequest>> GetSaveTradeCustomerCallReportByDateRequest(string email, System.DateTime callReportDateTime)
        {
            // Reports are selected by user email and call report date in the repository; the same
            // empty-to-null rule applies.
            var reports = await _tradeCustomerCallReportRepository.GetAllTradeCustomerCallReportByDateAsync(email, callReportDateTime);

            if (reports == null || !reports.Any())
                return null;

            return _mapper.Map<IEnumerable<SaveCustomerCallReportRequest>>(reports);
        }
        #endregion Methods
    }
}
