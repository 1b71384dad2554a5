/*
 * Extends the generic repository for ScheduleDoctorEntity with several deletes: by GUID, by
 * entity, and by field force email plus schedule number. It adds soft deletes that take an int
 * schedule number, a replace for a schedule, reads by date and by selection query, and a rearrange
 * driven by a query object.
 */
using DorreRio.Entities.Schedule;
using DorreRio.Models;
using DorreRio.Models.Queries.Schedule;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IScheduleDoctorRepository : IGenericRepository<ScheduleDoctorEntity>
    {
        /// <summary>
        /// Both GUID overloads report success as a bool rather than as a row count.
        /// </summary>
        Task<bool> DeleteByGuidAsync(Guid guid);

        Task<bool> DeleteByGuidAsync(IEnumerable<Guid> guids);
        Task ReplaceForScheduleAsync(IEnumerable<ScheduleDoctorEntity> scheduleDoctorEntities);
        Task DeleteByFieldForceEmailAndScheduleNo(string fieldForceEmailAddress, string scheduleNo);
        Task<IEnumerable<ScheduleDoctorEntity>> GetByDate(DateTime dateTime);
        Task RemoveDeletedItemAsync();
        Task<int> DeleteAsync(ScheduleDoctorEntity entity);
        Task<int> DeleteAsync(IEnumerable<ScheduleDoctorEntity> entities);
        /// <summary>
        /// The schedule number is an int here but a string in DeleteByFieldForceEmailAndScheduleNo,
        /// so a caller holding one form must convert it for the other.
        /// </summary>
        Task<int> SoftDeleteAsync(ScheduleDoctorEntity entity, int scheduleNo);
        Task<int> SoftDeleteAsync(IEnumerable<ScheduleDoctorEntity> entities, int scheduleNo);
        Task<IEnumerable<ScheduleDoctorQueryResult>> GetByEmailAddressAsync(ScheduleDoctorSelectionQuery query);

        Task RearrangeDoctorAsync(ScheduleDoctorRearrangeQuery scheduleDoctorRearrangeQuery);
    }
}
