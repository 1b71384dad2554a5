/*
 * Declares a repository whose extra read returns all stored exception entities.
 */
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IExceptionRepository : IGenericRepository<DoctorEntity>
    {
        Task<IEnumerable<ExceptionEntity>> GetAllExceptionsAsync();
    }
}
