/*
 * Serves two lists of type records from the local repository as DTOs, and sends a new PPOSM entry
 * to the remote API. Both list methods fetch entities and map them with the mapper held by the
 * base class. When nothing is found they return null rather than an empty sequence, so callers
 * must null-check. The save path never touches the repository: it maps the DTO to a request,
 * resolves the endpoint through the session service and posts it over HTTP.
 */
using AutoMapper;
using DorreRio.Models.Requests;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services.Data.Base;
using System.Threading.Tasks;
using LanriZa.HttpClient;
using System.Collections.Generic;
using System;
using System.Linq;

namespace DorreRio.Services.Data.Trade
{
    public class TPOSMPPOSMTypeService : DataServiceBase, ITPOSMPPOSMTypeService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly ITPOSMPPOSMTypeRepository _tPOSMPPOSMTypeRepository;

        public TPOSMPPOSMTypeService(IMapper mapper, IHttpClientService httpClientService, ISessionService sessionService, ITPOSMPPOSMTypeRepository tPOSMPPOSMTypeRepository)
            : base(mapper)
        {
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _tPOSMPPOSMTypeRepository = tPOSMPPOSMTypeRepository;
        }

        public async Task<IEnumerable<TPOSMPPOSMTypeDto>> GetPPOSMList()
        {
            var entities = await _tPOSMPPOSMTypeRepository.GetPPOSMList();

            // A null or empty repository result becomes null; only a non-empty sequence is mapped
            // to DTOs.
            if (entities == null || !entities.Any())
                return null;
            return _mapper.Map<IEnumerable<TPOSMPPOSMTypeDto>>(entities);
        }
        public async Task<IEnumerable<TPOSMPPOSMTypeDto>> GetTPOSMList()
        {
            // Same fetch-then-map path as the PPOSM list, reading the TPOSM set instead.
            var entities = await _tPOSMPPOSMTypeRepository.GetTPOSMList();

            if (entities == null || !entities.Any())
                return null;
            return _mapper.Map<IEnumerable<TPOSMPPOSMTypeDto>>(entities);
        }
        public async Task<bool> SavePPOSMAsync(PPOSMCreateDto pPOSMCreateDto)
        {
            var savePPOSMRequest = _mapper.Map<SavePPOSMRequest>(pPOSMCreateDto);
            // The relative path "trade/pposm" is turned into a full endpoint by the session
            // service; this class holds no base address of its own.
            var uri = _sessionService.GetApiVNextUri("trade/pposm");
            var response = await _httpClientService.PostAsync(uri, savePPOSMRequest);
            // The outcome is reduced to the response's success flag, and the response body is not
            // read here.
            return response.IsSuccessStatusCode;
        }
    }
}
