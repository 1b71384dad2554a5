/*
 * Reads active PDF media records from the local database through the generic repository. Any
 * exception is reported to App Center Crashes and turned into a null result.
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
    public class PdfMediaRepository : GenericRepository<PdfMediaEntity>, IPdfMediaRepository
    {
        public PdfMediaRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        /// <summary>
        /// Returns active PDFs whose ProductCode equals the argument. It returns null, not an empty
        /// list, if the query throws.
        /// </summary>
        public async Task<IEnumerable<PdfMediaEntity>> GetAllPdfForProductAsync(string productCode)
        {
            try
            {
                return await GetWhereAsync(p => p.IsActive == true && p.ProductCode == productCode).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Callers must handle null here, because the error has already been reported and
                // swallowed.
                return null;
            }
        }

        public async Task<IEnumerable<string>> GetAllPdfNameAsync()
        {
            try
            {
                // Projects active records to their FileName values. Duplicates are kept, unlike
                // the product image-name query.
                return (await GetWhereAsync(x => x.IsActive).ConfigureAwait(true)).Select(x => x.FileName).ToList();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
