/*
 * Reads distance records from the repository and maps them to DTOs. Both methods return null when
 * nothing is found, rather than an empty result or an exception. Their continuations use
 * ConfigureAwait(false), so mapping may run off the caller's context.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data
{
    public class DistanceService : IDistanceService
    {
        private readonly IDistanceRepository _distanceRepository;
        private readonly IMapper _mapper;

        public DistanceService(IDistanceRepository distanceRepository, IMapper mapper)
        {
            _distanceRepository = distanceRepository;
            _mapper = mapper;
        }

        public async Task<IEnumerable<DistanceDto>> GetDistanceCollectionAsync()
        {
            var distanceCollection = await _distanceRepository.GetDistanceCollectionAsync().ConfigureAwait(false);
            // An empty collection becomes null, so callers must check for null before enumerating.
            if (distanceCollection == null || !distanceCollection.Any()) return null;
            return _mapper.Map<IEnumerable<DistanceDto>>(distanceCollection);
        }

        public async Task<DistanceDto> GetDistanceAsync(string distanceCode)
        {
            // The code is passed on unchanged, and the repository decides how it matches.
            var distance = await _distanceRepository.GetDistanceAsync(distanceCode).ConfigureAwait(false);
            if (distance == null) return null;

            return _mapper.Map<DistanceDto>(distance);
        }
    }
}
