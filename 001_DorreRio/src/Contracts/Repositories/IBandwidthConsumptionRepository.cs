/*
 * Declares bandwidth consumption storage: reading entries for a given date time and deleting a
 * passed batch of entities in one call.
 */
using DorreRio.Entities;
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IBandwidthConsumptionRepository : IGenericRepository<BandwidthConsumptionEntity>
    {
        Task<IEnumerable<BandwidthConsumptionEntity>> GetAsync(DateTime dateTime);

        Task DeleteAsync(IEnumerable<BandwidthConsumptionEntity> entities);
    }
}
