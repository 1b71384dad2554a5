/*
 * Maps doctor schedules between a server response, DTOs, entities and requests. One response
 * expands into a sequence of DTOs or entities through dedicated type converters. A sequence of
 * entities is gathered back into one request by another converter. The remaining maps handle
 * single records, and when an entity becomes a data request, DateTimeToStringConverter turns its
 * ScheduleDate into a string.
 */
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Converters;
using DorreRio.Converters.AutoMapper.ValueConverters;
using DorreRio.Entities.Schedule;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
   public  class ScheduleDoctorProfile : Profile
    {
        public ScheduleDoctorProfile() 
        {
            CreateMap<ScheduleDoctorResponse, IEnumerable<ScheduleDoctorDto>>()
                .ConvertUsing<ScheduleDoctorResponseToIEnumerableScheduleDoctorDtoConverter>();

            CreateMap<ScheduleDoctorResponse, IEnumerable<ScheduleDoctorEntity>>()
               .ConvertUsing<ScheduleDoctorResponseToIEnumerableScheduleDoctorEntityConverter>();

            CreateMap<ScheduleDoctorDto, ScheduleDoctorEntity>();
            CreateMap<ScheduleDoctorEntity, ScheduleDoctorDto>();
            CreateMap<ScheduleDoctorEntity, ScheduleDoctorDataRequest>()
                .ForMember(dst => dst.ScheduleDate , opts => opts.ConvertUsing(new DateTimeToStringConverter()));
            CreateMap<IEnumerable<ScheduleDoctorEntity>, ScheduleDoctorRequest>()
                .ConvertUsing<IEnumerableScheduleDoctorEntityToScheduleDoctorRequestConverter>();
        }
    }
}
