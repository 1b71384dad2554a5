/*
 * Reads and deletes bandwidth usage rows, reporting any exception to crash tracking instead of
 * throwing. GetAsync returns rows created strictly after the given time, or null on failure.
 * DeleteAsync removes a given set in one SQL statement.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class BandwidthConsumptionRepository : GenericRepository<BandwidthConsumptionEntity>, IBandwidthConsumptionRepository
    {
        public BandwidthConsumptionRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<IEnumerable<BandwidthConsumptionEntity>> GetAsync(DateTime dateTime)
        {
            try
            {
                return await GetWhereAsync(l => l.CalculatedCreatedAt > dateTime).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }

            return null;
        }

        public async Task DeleteAsync(IEnumerable<BandwidthConsumptionEntity> entities)
        {
            if (entities == null || !entities.Any())
                return;

            try
            {
                // Ids are joined into one IN list; for example, ids 4, 7 and 9 give "in (4, 7,
                // 9)".
                var ids = string.Join(", ", entities.Select(x => x.BandWidthConsumptionId).ToArray());

                await _databaseService.DbContext.ExecuteAsync(
                    $"DELETE FROM BandwidthStats WHERE BandWidthConsumptionId in ({ids})").ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }
    }
}
