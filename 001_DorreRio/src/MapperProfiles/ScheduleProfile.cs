/*
 * Registers the AutoMapper conversions between schedule server responses, local entities, query
 * results and view DTOs. Entities and query results get the same derived status text, status
 * colour and OldScheduleDate. Doctor schedule responses run two fields through custom converters,
 * and the other pairs copy members by name.
 */
using AutoMapper;
using AutoMapper.Internal;
using Essentials = Xamarin.Essentials;
using DorreRio.Converters;
using DorreRio.Converters.AutoMapper.ValueConverters;
using System;
using DorreRio.Entities.Schedule;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Models;
using DorreRio.Models.Dtos.Schedule.Temp;
using DorreRio.Models.QueryResults.Schedule;
using DorreRio.Models.Queries.Schedule;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class ScheduleProfile : Profile
    {
        public ScheduleProfile()
        {
            #region DOCTOR SCHEDULE
            // ScheduleDate and ScheduleNo go through the two converters to fill the entity's
            // fields; the remaining members map by name.
            CreateMap<ScheduleDoctorDataResponse, ScheduleDoctorEntity>()
                .ForMember(dst => dst.ScheduleDate, opts =>
                {
                    opts.ConvertUsing(new StringToDateTimeConverter());
                })
                .ForMember(dst => dst.ScheduleNo, opts =>
                {
                    opts.ConvertUsing(new StringToIntConverter());
                });
            #endregion
            #region SCHEDULE

            // A same-type map lets Map copy one DTO onto another instance.
            CreateMap<ScheduleDto, ScheduleDto>();
            CreateMap<ScheduleEntity, ScheduleDto>()
                .ForMember(dst => dst.ScheduleStatusText, opts =>
                {
                    // Both lock flags set gives "Done", exactly one gives "In Progress", neither
                    // gives "Pending"; for example, morning locked and evening open yields "In
                    // Progress".
                    opts.MapFrom(src => src.IsMorningLocked && src.IsEveningLocked ? "Done" : src.IsMorningLocked || src.IsEveningLocked ? "In Progress" : "Pending");
                })
                .ForMember(dst => dst.ScheduleStatusTextColor, opts =>
                {
                    // The colour uses the same three cases as the status text, so the two
                    // expressions must be changed together.
                    opts.MapFrom(src => src.IsMorningLocked && src.IsEveningLocked ? "#228B22" : src.IsMorningLocked || src.IsEveningLocked ? "#6495ED" : "#FF8C00");
                })
                .ForMember(dst => dst.OldScheduleDate, opts =>
                {
                    // The loaded date is kept separately, so it remains available after
                    // ScheduleDate is edited on the DTO.
                    opts.MapFrom(src => src.ScheduleDate);
                });
            // Repeats the entity map's rules, so any change there has to be made here as well.
            CreateMap<ScheduleQueryResult, ScheduleDto>()
                .ForMember(dst => dst.ScheduleStatusText, opts =>
                {
                    opts.MapFrom(src => src.IsMorningLocked && src.IsEveningLocked ? "Done" : src.IsMorningLocked || src.IsEveningLocked ? "In Progress" : "Pending");
                })
                .ForMember(dst => dst.ScheduleStatusTextColor, opts =>
                {
                    opts.MapFrom(src => src.IsMorningLocked && src.IsEveningLocked ? "#228B22" : src.IsMorningLocked || src.IsEveningLocked ? "#6495ED" : "#FF8C00");
                })
                .ForMember(dst => dst.OldScheduleDate, opts =>
                {
                    opts.MapFrom(src => src.ScheduleDate);
                });
            CreateMap<ScheduleEntity, ScheduleRequest>();

            CreateMap<ScheduleDto, ScheduleEntity>();
            CreateMap<ScheduleDataResponse, ScheduleEntity>();
            CreateMap<ScheduleResponse, ScheduleEntity>();
            CreateMap<ScheduleDoctorQueryResult, ScheduleDoctorEntity>();
            CreateMap<ScheduleDoctorRearrangeQuery, ScheduleDoctorRearrangeQuery>();
            #endregion
        }
    }
}
