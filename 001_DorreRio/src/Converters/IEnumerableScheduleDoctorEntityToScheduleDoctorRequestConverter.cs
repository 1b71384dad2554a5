/*
 * Builds a schedule-doctor request from local entities. Rows flagged deleted contribute their
 * guids to DeletedGuids, and every row whose guid is not among them is mapped into Doctors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DorreRio.Entities.Schedule;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.Converters
{
    public class IEnumerableScheduleDoctorEntityToScheduleDoctorRequestConverter : ITypeConverter<IEnumerable<ScheduleDoctorEntity>, ScheduleDoctorRequest>
    {
        private readonly IMapper _mapper;

        public IEnumerableScheduleDoctorEntityToScheduleDoctorRequestConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        public ScheduleDoctorRequest Convert(IEnumerable<ScheduleDoctorEntity> source, ScheduleDoctorRequest destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }

            // This is a deferred query over source, so it is evaluated again wherever it is
            // enumerated, including when DeletedGuids is read later.
            var deletedGuids = source.
            Where(d => d.IsDeleted).
            Select(d => d.ScheduleDoctorGuid);

            // The filter is by guid, not by each row's own flag, so a non-deleted row that shares
            // a deleted row's guid is dropped too: rows A, B (deleted) and B' with B's guid give
            // Doctors containing only A.
            var scheduleDoctors = _mapper.Map<IEnumerable<ScheduleDoctorDataRequest>>(
            source.Where(d => !deletedGuids.Contains(d.ScheduleDoctorGuid)));

            return new ScheduleDoctorRequest
            {
                Doctors = scheduleDoctors,
                DeletedGuids = deletedGuids,
            };
        }
    }
}
