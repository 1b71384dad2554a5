/*
 * Stores a PPOSM customer report and maps stored ones back to upload requests, through a single
 * repository. Saving maps the DTO and then patches in the chosen unit type's Guid.
 */
using AutoMapper;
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
    public class TradePPOSMCustomerService : DataServiceBase, ITradePPOSMCustomerService
    {
        #region Fields

        private readonly ITradePPOSMCustomerRepository _tradePPOSMCustomerRepository;

        #endregion Fields

        #region Constructors

        public TradePPOSMCustomerService(
            IMapper mapper,
            ITradePPOSMCustomerRepository tradePPOSMCustomerRepository) : base(mapper)
        {
            _tradePPOSMCustomerRepository = tradePPOSMCustomerRepository;
        }

        #endregion Constructors

        #region Methods

        public async Task<bool> SaveTradePPOSMCustomerReportAsync(PPOSMCreateDto requests)
        {
            var tradePPOSMCustomerEntity = _mapper.Map<TradePPOSMCustomerEntity>(requests);
            // A null mapping result returns false without calling the repository.
            if (tradePPOSMCustomerEntity == null)
                return false;
            // The selected type's Guid is written after mapping, so it overrides any
            // TypeOfUnitGuid the mapping set; with no type selected, the mapped value is kept.
            if (requests.tPOSMPPOSMTypeDto!=null)
                tradePPOSMCustomerEntity.TypeOfUnitGuid = requests.tPOSMPPOSMTypeDto.Guid;

            return await _tradePPOSMCustomerRepository.SaveTradePPOSMCustomerReportAsync(tradePPOSMCustomerEntity);
        }

        public async Task<IEnumerable<SavePPOSMRequest>> GetAllPPOSMCustomerAsync(DateTime? lastUpdatedAt = null)
        {
            var customerPPOSMEntity = await _tradePPOSMCustomerRepository.GetAllPPOSMCustomerAsync(lastUpdatedAt);
            // Only a null result becomes null; an empty sequence is mapped and returned as an
            // empty result.
            if (customerPPOSMEntity == null)
                return null;
            return _mapper.Map<IEnumerable<SavePPOSMRequest>>(customerPPOSMEntity);
        }
        #endregion Methods
    }
}
