/*
 * Loads every visit type from the local repository and maps the collection to VisitTypeDto through
 * the mapper inherited from DataServiceBase.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Models.Dtos;
using DorreRio.Services.Data.Base;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DorreRio.Services.Data
{
    public class VisitTypeService : DataServiceBase, IVisitTypeService
    {
        private readonly IVisitTypeRepository _visitTypeRepository;
        public VisitTypeService(IMapper mapper, IVisitTypeRepository visitTypeRepository) : base(mapper)
        {
            _visitTypeRepository = visitTypeRepository;
        }
        /// <summary>
        /// The method takes no filter or session input, and it maps the repository result without
        /// changing null or empty results.
        /// </summary>
        public async Task<IEnumerable<VisitTypeDto>> GetAllVisitTypesAsync()
        {

            var visitTypes = await _visitTypeRepository.GetAllVisitTypesAsync();
            return _mapper.Map<IEnumerable<VisitTypeDto>>(visitTypes);
        }
    }
}
