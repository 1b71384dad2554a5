/*
 * Unwraps a schedule response into a sequence of schedule entities by handing its Schedules member
 * to the injected mapper.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Models;
using DorreRio.Models.Response;

namespace DorreRio.Converters
{
    public class ScheduleResponseToIEnumerableScheduleEntityConverter : ITypeConverter<ScheduleResponse, IEnumerable<ScheduleEntity>>
    {
        private readonly IMapper _mapper;

        public ScheduleResponseToIEnumerableScheduleEntityConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// A null response gives null; how each schedule becomes an entity, and what null Schedules
        /// yields, depend on the mapper's configuration.
        /// </summary>
        public IEnumerable<ScheduleEntity> Convert(ScheduleResponse source, IEnumerable<ScheduleEntity> destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }
            return _mapper.Map<IEnumerable<ScheduleEntity>>(source.Schedules);
        }
    }
}
