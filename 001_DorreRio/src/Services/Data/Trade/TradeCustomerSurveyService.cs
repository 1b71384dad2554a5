/*
 * Converts a customer survey DTO to an entity for saving, and turns stored surveys into upload
 * requests, in both cases through one repository and the shared mapper. The save stops with false
 * when mapping yields null. The read turns only a null repository result into null.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Services.Data.Trade
{
    public class TradeCustomerSurveyService : DataServiceBase, ITradeCustomerSurveyService
    {
        #region Fields

        private readonly ITradeCustomerSurveyRepository _tradeCustomerSurveyRepository;

        #endregion Fields

        #region Constructors

        public TradeCustomerSurveyService(
            IMapper mapper,
            ITradeCustomerSurveyRepository tradeCustomerSurveyRepository) : base(mapper)
        {
            _tradeCustomerSurveyRepository = tradeCustomerSurveyRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradeCustomerSurveyAsync(CustomerSurveyCreateDto requests)
        {
            var tradeOrderEntity = _mapper.Map<TradeCustomerSurveyEntity>(requests);
            // A null mapping result returns false before the repository is called.
            if (tradeOrderEntity == null)
                return false;
            return await _tradeCustomerSurveyRepository.SaveTradeCustomerSurveyAsync(tradeOrderEntity);
        }
        public async Task<IEnumerable<SaveCustomerSurveyRequest>> GetAllTradeCustomerSurveyAsync(DateTime? lastUpdatedAt = null)
        {
            // lastUpdatedAt is handed unchanged to the repository, which applies any filtering.
            var customerSurveyEntity = await _tradeCustomerSurveyRepository.GetAllTradeCustomerSurveyAsync(lastUpdatedAt);
            // Only null is turned into null here. An empty sequence from the repository is mapped
            // and returned as an empty sequence, unlike the reads in the other trade services,
            // which also check Any().
            if (customerSurveyEntity == null)
                return null;
            return _mapper.Map<IEnumerable<SaveCustomerSurveyRequest>>(customerSurveyEntity);
        }
        #endregion Methods
    }
}
