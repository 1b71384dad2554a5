/*
 * Declares doctor addition storage with one extra read that returns additions for a given date
 * time.
 */
using DorreRio.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IDoctorAdditionRepository : IGenericRepository<DoctorAdditionEntity>
    {
        Task<IEnumerable<DoctorAdditionEntity>> GetByDate(DateTime dateTime);
    }
}
