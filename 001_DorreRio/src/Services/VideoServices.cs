/*
 * Reads video records from the local SQLite database, only those marked active. It returns either
 * the file names across all products or the full records for one product code. Both methods report
 * database errors to App Center and return an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    public class VideoServices
    {
        #region Private Members

        private readonly IDatabaseService _databaseService;

        #endregion

        #region Constructor

        public VideoServices(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        #endregion

        public async Task<List<string>> GetAllVideoNames()
        {
            try
            {
                // The active filter runs in the query, while the projection to file names happens
                // in memory after the rows are loaded.
                return (from x in await _databaseService.DbContext.Table<Video>().Where(x => x.IsActive)
                            .ToListAsync()
                        select x.FileName).ToList();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new List<string>();
        }

        public async Task<List<Video>> GetAllVideosAsync(string productCode)
        {
            try
            {
                // Both conditions must hold, so a video must be active and match the product code
                // exactly.
                return await _databaseService.DbContext.Table<Video>()
                    .Where(v => v.IsActive == true)
                    .Where(v => v.ProductCode == productCode)
                    .ToListAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return Enumerable.Empty<Video>().ToList();
        }
    }
}
