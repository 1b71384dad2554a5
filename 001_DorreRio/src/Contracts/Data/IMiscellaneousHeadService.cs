/*
 * Contract that returns miscellaneous heads in two ways: all of them, or a filtered set whose
 * filter is left to the implementation.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IMiscellaneousHeadService
    {
        Task<IEnumerable<MiscellaneousHeadDto>> GetAllMiscellaneousHeadsAsync();

        Task<IEnumerable<MiscellaneousHeadDto>> GetAllMiscellaneousHeadsAsyncFiltered();
    }
}
