/*
 * Declares FMCG entity storage with one extra read that returns entries for a given date time.
 */
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IFMCGRepository : IGenericRepository<FMCGEntity>
    {
        Task<IEnumerable<FMCGEntity>> GetByDateAsync(DateTime time);
    }
}
