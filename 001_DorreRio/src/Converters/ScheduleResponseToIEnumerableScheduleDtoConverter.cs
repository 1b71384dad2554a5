/*
 * Unwraps a schedule response into a sequence of schedule DTOs by handing its Schedules member to
 * the injected mapper.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Models;
using DorreRio.Models.Dtos.Schedule.Temp;
using DorreRio.Models.Response;

namespace DorreRio.Converters
{
    public class ScheduleResponseToIEnumerableScheduleDtoConverter : ITypeConverter<ScheduleResponse, IEnumerable<ScheduleDto>>
    {
        private readonly IMapper _mapper;

        public ScheduleResponseToIEnumerableScheduleDtoConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// A null response gives null; how each schedule is mapped, and what a null Schedules
        /// yields, depend on the mapper's configuration.
        /// </summary>
        public IEnumerable<ScheduleDto> Convert(ScheduleResponse source, IEnumerable<ScheduleDto> destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }

            return _mapper.Map<IEnumerable<ScheduleDto>>(source.Schedules);
        }
    }
}
