/*
 * Loads field force members for the signed-in user from the repository, either the active members
 * or attendance for a given date, and turns them into grouped collections for display. Entities
 * are mapped to DTOs and grouped by level code, with higher codes first. Within each group members
 * are sorted by name, and each group is titled from the session configuration. The session's
 * current user and configuration must be set before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;

namespace DorreRio.Services
{
    public class FieldForceServices
    {
        private readonly IFieldForceRepository _fieldforceRepository;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;

        public FieldForceServices(IFieldForceRepository fieldForceRepository, IMapper mapper, ISessionService sessionService)
        {
            _fieldforceRepository = fieldForceRepository;
            _mapper = mapper;
            _sessionService = sessionService;
        }

        /// <summary>
        /// The date goes straight to the repository, and the rows then take the same grouping and
        /// titling path as the active list.
        /// </summary>
        public async Task<GroupableObservableCollection<FieldForceAttendanceDto>> GetFieldForceAttendanceByGroupAsync(DateTime dt)
        {
            var fieldforce = await _fieldforceRepository.GetFieldForceAttendanceAsync(_sessionService.CurrentUser.AppUserId, dt);
            return await GetFieldForceGroupedAsync(fieldforce);
        }

        public async Task<GroupableObservableCollection<FieldForceDto>> GetAllFieldForceByGroupAsync()
        {
            var fieldforce = await _fieldforceRepository.GetActiveFieldForceAsync(_sessionService.CurrentUser.AppUserId);
            return await GetFieldForceGroupedAsync(fieldforce);
        }

        /// <summary>
        /// AutoMapper converts entities to DTOs. A null mapping result yields an empty collection,
        /// so a null never reaches the grouping step.
        /// </summary>
        private async Task<GroupableObservableCollection<FieldForceDto>> GetFieldForceGroupedAsync(IEnumerable<FieldForceEntity> fieldforce)
        {
            var dtos = _mapper.Map<IEnumerable<FieldForceDto>>(fieldforce);
            if (dtos == null) return new GroupableObservableCollection<FieldForceDto>();
            return await GetFieldForceGroupedAsync(dtos);
        }

        private async Task<GroupableObservableCollection<FieldForceDto>> GetFieldForceGroupedAsync(IEnumerable<FieldForceDto> fieldforce)
        {


            // Level codes are compared as strings, so "13", "09", "08", "07" sort in that
            // descending order and the "13" group comes first. Within each group, members are
            // ordered by name.
            var groupedItems = fieldforce.OrderByDescending(x => x.LevelCode).GroupBy(x => x.LevelCode)
                                             .Select(item => new GroupableCollection<FieldForceDto>(
                                               GetFieldForceTitle(item.Key), item.Key, item.OrderBy(ff => ff.FieldForceName).ToList()));

            // The deferred LINQ query is only enumerated here, inside Task.Run, so sorting and
            // grouping happen off the calling thread.
            return await Task.Run(() => new GroupableObservableCollection<FieldForceDto>(groupedItems.ToList()));
        }

        private async Task<GroupableObservableCollection<FieldForceAttendanceDto>> GetFieldForceGroupedAsync(IEnumerable<FieldForceAttendanceDto> fieldforce)
        {


            // Same grouping as the DTO overload, keyed on the attendance rows'
            // FieldForceLevelCode.
            var groupedItems = fieldforce.OrderByDescending(x => x.FieldForceLevelCode).GroupBy(x => x.FieldForceLevelCode)
                                             .Select(item => new GroupableCollection<FieldForceAttendanceDto>(
                                               GetFieldForceTitle(item.Key), item.Key, item.OrderBy(ff => ff.FieldForceName).ToList()));

            return await Task.Run(() => new GroupableObservableCollection<FieldForceAttendanceDto>(groupedItems.ToList()));
        }

        /// <summary>
        /// Maps the four known level codes to titles held in the session configuration. Any other
        /// code, including null, gets the literal title "Unknown", so such rows still appear in a
        /// group of their own.
        /// </summary>
        private string GetFieldForceTitle(string levelCode)
        {
            switch (levelCode)
            {
                case "13": return _sessionService.Configuration.Nsm;
                case "09": return _sessionService.Configuration.Rsm;
                case "08": return _sessionService.Configuration.Dsm;
                case "07": return _sessionService.Configuration.Tso;
                default: return "Unknown";
            }
        }
    }
}
