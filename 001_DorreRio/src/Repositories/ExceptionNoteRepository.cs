/*
 * Stores exception notes as doctor call report rows. Both AddAsync overloads map the notes through
 * the container's AutoMapper instance into DoctorCallReportEntity, stamp the product code, and
 * insert into that table instead of the note's own. The other inherited operations still work on
 * the note table.
 */
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class ExceptionNoteRepository : GenericRepository<ExceptionNoteEntity>, IExceptionNoteRepository
    {
        public ExceptionNoteRepository(IDatabaseService databaseService) : base(databaseService) { }

        public override async Task<int> AddAsync(ExceptionNoteEntity entity)
        {
            var dcr = AppContainer.Resolve<IMapper>().Map<DoctorCallReportEntity>(entity);
            // A single note is marked with "--" as its product code; the list overload below does
            // the same.
            dcr.ProductCode = "--";

            return await _databaseService.DbContext.InsertAsync(dcr);
        }

        public override async Task<int> AddAsync(IEnumerable<ExceptionNoteEntity> entities)
        {
            // The whole sequence is mapped in one call, and the result is the row count reported
            // by InsertAllAsync.
            var dcrs = AppContainer.Resolve<IMapper>().Map<List<DoctorCallReportEntity>>(entities);
            foreach (var dcr in dcrs)
                dcr.ProductCode = "--";
            return await _databaseService.DbContext.InsertAllAsync(dcrs);
        }
    }
}
