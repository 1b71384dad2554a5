/*
 * Declares a single asynchronous query that returns every visit type as DTOs.
 */
using DorreRio.Models.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IVisitTypeService
    {
        Task<IEnumerable<VisitTypeDto>> GetAllVisitTypesAsync();
    }
}
