/*
 * Contract with one call returning every exception record as DTOs.
 */
using DorreRio.Models.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IExceptionService
    {
        Task<IEnumerable<ExceptionDto>> GetAllExceptionsAsync();
    }
}
