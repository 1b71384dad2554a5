/*
 * Declares field force storage: active members and attendance rows for an app user ID, the
 * attendance rows for a given date, and downline members by level code.
 */
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IFieldForceRepository : IGenericRepository<FieldForceEntity>
    {
        Task<IEnumerable<FieldForceEntity>> GetActiveFieldForceAsync(int appUserId);

        Task<IEnumerable<FieldForceAttendanceDto>> GetFieldForceAttendanceAsync(int appUserId, DateTime dt);

        Task<IEnumerable<FieldForceEntity>> GetDownLineFieldForceAsync(string levelCode);
    }
}
