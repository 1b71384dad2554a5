/*
 * Unwraps a schedule-doctor response into a sequence of schedule-doctor entities by handing its
 * Doctors member to the injected mapper.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities.Schedule;
using DorreRio.Models;
using DorreRio.Models.Response;

namespace DorreRio.Converters
{
    public class ScheduleDoctorResponseToIEnumerableScheduleDoctorEntityConverter : ITypeConverter<ScheduleDoctorResponse, IEnumerable<ScheduleDoctorEntity>>
    {
        private readonly IMapper _mapper;

        public ScheduleDoctorResponseToIEnumerableScheduleDoctorEntityConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// A null response gives null; how each doctor becomes an entity, and what a null Doctors
        /// yields, depend on the mapper's configuration.
        /// </summary>
        public IEnumerable<ScheduleDoctorEntity> Convert(ScheduleDoctorResponse source, IEnumerable<ScheduleDoctorEntity> destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }
            return _mapper.Map<IEnumerable<ScheduleDoctorEntity>>(source.Doctors);
        }
    }
}
