/*
 * Contract returning one distance by its code, or the whole collection of distances.
 */
using DorreRio.Models.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IDistanceService
    {
        Task<DistanceDto> GetDistanceAsync(string distanceCode);
        Task<IEnumerable<DistanceDto>> GetDistanceCollectionAsync();
    }
}
