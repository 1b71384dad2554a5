/*
 * Extends the generic repository for RemarkEntity with lookups by remark code that return either
 * the whole entity or only its name string.
 */
using DorreRio.Entities;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IRemarkRepository : IGenericRepository<RemarkEntity>
    {
        Task<RemarkEntity> GetByCodeAsync(string remarkCode);
        Task<string> GetNameByCodeAsync(string remarkCode);
    }
}
