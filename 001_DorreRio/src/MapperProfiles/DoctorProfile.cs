/*
 * Maps doctor records between entity, DTO and response forms, and maps the
 * doctor-with-sample-count pair both ways. A DoctorDto can also be turned into the schedule types
 * ScheduleDoctorDto and ScheduleDoctorEntity.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Entities.Schedule;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Models.Response;
namespace DorreRio.MapperProfiles
{
    public class DoctorProfile : Profile
    {
        public DoctorProfile()
        {
            CreateMap<DoctorEntity, DoctorDto>();
            CreateMap<DoctorDto, DoctorEntity>();
            CreateMap<DoctorResponse, DoctorEntity>();
            CreateMap<DoctorResponse, DoctorDto>();
            CreateMap<DoctorWithSampleCountEntity, DoctorWithSampleCountDto>();
            CreateMap<DoctorWithSampleCountDto, DoctorWithSampleCountEntity>();

            // Both schedule maps start from DoctorDto only, not from DoctorEntity.
            CreateMap<DoctorDto, ScheduleDoctorDto>();
            CreateMap<DoctorDto, ScheduleDoctorEntity>();
        }
    }
}
