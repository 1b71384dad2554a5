/*
 * Reads exceptions from the doctor table, not a table of their own. Doctors flagged both active
 * and as exceptions are fetched and projected into ExceptionEntity, using the doctor code and name
 * as the exception code and name.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class ExceptionRepository : GenericRepository<DoctorEntity>, IExceptionRepository
    {
        public ExceptionRepository(IDatabaseService databaseService) : base(databaseService)
        {
        }

        public async Task<IEnumerable<ExceptionEntity>> GetAllExceptionsAsync()
        {
            var doctors = await GetWhereAsync(x => x.IsActive == true && x.IsException == true);
            // The projection is lazy, so it runs again each time the result is enumerated.
            return doctors.Select(x => new ExceptionEntity
            {
                ExceptionCode = x.DoctorCode,
                ExceptionName = x.DoctorName,
            });
        }
    }
}
