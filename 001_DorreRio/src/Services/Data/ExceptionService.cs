/*
 * Loads every exception record from the repository and maps it to DTOs with the mapper held by the
 * base class. Unlike the other services here, it has no null-or-empty check.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos;
using DorreRio.Services.Data.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Services.Data
{
    public class ExceptionService : DataServiceBase, IExceptionService
    {
        private readonly IExceptionRepository _exceptionRepository;

        public ExceptionService(IMapper mapper, IExceptionRepository exceptionRepository) : base(mapper)
        {
            _exceptionRepository = exceptionRepository;
        }

        public async Task<IEnumerable<ExceptionDto>> GetAllExceptionsAsync()
        {
            // Whatever the repository returns goes to the mapper as it is.
            var entities = await _exceptionRepository.GetAllExceptionsAsync();
            return _mapper.Map<IEnumerable<ExceptionDto>>(entities);
        }
    }
}
