/*
 * Returns the active miscellaneous heads for the query's app user. The filtered variant either
 * returns all of them or narrows them by matching IsRepeated against today's day of month.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models.Queries.Expense;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class MiscellaneousHeadRepository : GenericRepository<MiscellaneousItemEntity>, IMiscellaneousHeadRepository
    {
        public MiscellaneousHeadRepository(IDatabaseService databaseService) : base(databaseService) { }

        public async Task<IEnumerable<MiscellaneousItemEntity>> GetAllMiscellaneousHeadsAsyncFiltered(GetMiscellaneousHeadsQuery query)
        {
            var data = await GetWhereAsync(head => head.IsActive == true && head.AppUserId == query.AppUserId);
            // IsRepeated holds a day of month, or 0. If any head is due today, for example
            // IsRepeated 12 on the 12th, every active head is returned, including heads for other
            // days. Otherwise only heads with 0 are kept.
            var leng = data.ToList().Where(x => x.IsRepeated == DateTime.Now.Day).Count();
            if( leng > 0 )
            {
                return data;
            }
            return data.ToList().Where(x => x.IsRepeated == 0);

        }
        public async Task<IEnumerable<MiscellaneousItemEntity>> GetAllMiscellaneousHeadsAsync(GetMiscellaneousHeadsQuery query)
        {
            return await GetWhereAsync(head => head.IsActive == true && head.AppUserId == query.AppUserId);
        }
    }
}
