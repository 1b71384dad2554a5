/*
 * Unwraps a schedule-doctor response into a sequence of schedule-doctor DTOs by handing its
 * Doctors member to the injected mapper.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.Converters
{
    public class ScheduleDoctorResponseToIEnumerableScheduleDoctorDtoConverter : ITypeConverter<ScheduleDoctorResponse, IEnumerable<ScheduleDoctorDto>>
    {
        private readonly IMapper _mapper;

        public ScheduleDoctorResponseToIEnumerableScheduleDoctorDtoConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// A null response gives null; how each doctor is mapped, and what a null Doctors yields,
        /// depend on the mapper's configuration.
        /// </summary>
        public IEnumerable<ScheduleDoctorDto> Convert(ScheduleDoctorResponse source, IEnumerable<ScheduleDoctorDto> destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }

            return _mapper.Map<IEnumerable<ScheduleDoctorDto>>(
                source.Doctors);
        }
    }
}
