/*
 * Extends the generic repository for PdfMediaEntity with a listing for one product code and a
 * listing of PDF names as plain strings.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IPdfMediaRepository : IGenericRepository<PdfMediaEntity>
    {
        Task<IEnumerable<PdfMediaEntity>> GetAllPdfForProductAsync(string productCode);

        Task<IEnumerable<string>> GetAllPdfNameAsync();
    }
}
