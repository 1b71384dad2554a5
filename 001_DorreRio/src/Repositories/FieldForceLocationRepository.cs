/*
 * Returns every stored field force location with no filter applied. On any exception it reports
 * the error to App Center Crashes and returns null instead of throwing.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class FieldForceLocationRepository : GenericRepository<FieldForceLocationEntity>, IFieldForceLocationRepository
    {
        public FieldForceLocationRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<IEnumerable<FieldForceLocationEntity>> GetActiveFieldForceLocationAsync()
        {
            try
            {
                var result = await GetAllAsync();
                return result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            // Callers must tell null, meaning the read failed, apart from an empty sequence,
            // meaning there are no rows.
            return null;
        }
    }
}
