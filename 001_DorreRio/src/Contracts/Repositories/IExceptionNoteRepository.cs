/*
 * Repository contract for ExceptionNoteEntity, adding nothing to IGenericRepository.
 */
using DorreRio.Entities;

namespace DorreRio.Contracts.Repositories
{
    public interface IExceptionNoteRepository : IGenericRepository<ExceptionNoteEntity>
    {
    }
}
