/*
 * Maps DoctorDto into ScheduleDoctorQueryResult. DoctorName is wired explicitly, with the same
 * name on both sides, while every other member follows name matching.
 */
using AutoMapper;
using DorreRio.Models;
using DorreRio.Models.Dtos;

namespace DorreRio.MapperProfiles
{
    public class DoctorScheduleDoctorProfile : Profile
    {
        public DoctorScheduleDoctorProfile()
        {
            CreateMap<DoctorDto, ScheduleDoctorQueryResult>()
                .ForMember(dst => dst.DoctorName, opt => opt.MapFrom(src => src.DoctorName));
        }
    }
}
