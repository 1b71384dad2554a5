/*
 * Declares the academic entity repository, which adds a lookup by academic code to the generic
 * operations.
 */
using DorreRio.Entities;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IAcademicRepository : IGenericRepository<AcademicEntity>
    {
        Task<AcademicEntity> GetByCodeAsync(string academicCode);
    }
}
