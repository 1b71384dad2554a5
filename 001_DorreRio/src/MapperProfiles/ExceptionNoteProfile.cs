/*
 * Registers AutoMapper maps for exception notes and click statistics. Two maps convert incoming
 * DTOs to entities. Two maps build doctor call report DTOs and entities from an
 * ExceptionNoteEntity: they rename its guid, code and name, and flatten the click times held in
 * its nested ItemClickedStatistic. Each map takes effect only once the profile is added to the
 * AutoMapper configuration.
 */
namespace DorreRio.MapperProfiles;

using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;

public class ExceptionNoteProfile: Profile
{
    public ExceptionNoteProfile()
    {
        // These two maps have no member options, so values are copied only between properties that
        // share a name.
        CreateMap<ExceptionNoteDto, ExceptionNoteEntity>();
        CreateMap<ItemClickedStatisticDto, ItemClickedStatisticEntity>();

        // The report DTO receives no coordinates or distance, unlike the entity map below. If
        // ItemClickedStatistic is null, AutoMapper's expression mapping gives the four click times
        // their default values instead of throwing.
        CreateMap<ExceptionNoteEntity, DoctorCallReportDto>()
           .ForMember(dest => dest.DoctorCallReportGuid,
            opt => opt.MapFrom(src => src.ExceptionNoteGuid))
           .ForMember(dest => dest.DoctorCode,
            opt => opt.MapFrom(src => src.ExceptionCode))
           .ForMember(dest => dest.DoctorName,
            opt => opt.MapFrom(src => src.ExceptionName))
           .ForMember(dest => dest.LevelCode,
            opt => opt.MapFrom(src => src.LevelCode))
           .ForMember(dest => dest.DoctorClickTime,
            opt => opt.MapFrom(src => src.ItemClickedStatistic.DoctorClickTime))
           .ForMember(dest => dest.CalculatedDoctorClickTime,
            opt => opt.MapFrom(src => src.ItemClickedStatistic.CalculatedDoctorClickTime))
           .ForMember(dest => dest.ProductClickTime,
            opt => opt.MapFrom(src => src.ItemClickedStatistic.ProductClickTime))
           .ForMember(dest => dest.CalculatedProductClickTime,
            opt => opt.MapFrom(src => src.ItemClickedStatistic.CalculatedProductClickTime));

        // Latitude and Longitude become text through ToString, and a null source stays null, so a
        // value of 41.5 is stored as its ToString form. Difference is stored as
        // MorningReportDistance.
        CreateMap<ExceptionNoteEntity, DoctorCallReportEntity>()
            .ForMember(dest => dest.DoctorCallReportGuid,
             opt => opt.MapFrom(src => src.ExceptionNoteGuid))
            .ForMember(dest => dest.DoctorCode,
             opt => opt.MapFrom(src => src.ExceptionCode))
            .ForMember(dest => dest.DoctorName,
             opt => opt.MapFrom(src => src.ExceptionName))
            .ForMember(dest => dest.LevelCode,
             opt => opt.MapFrom(src => src.LevelCode))
            .ForMember(dest => dest.Latitude,
             opt => opt.MapFrom(src => src.Latitude != null ? src.Latitude.ToString() : null))
            .ForMember(dest => dest.Longitude,
             opt => opt.MapFrom(src => src.Longitude != null ? src.Longitude.ToString() : null))
            .ForMember(dest => dest.MorningReportDistance,
             opt => opt.MapFrom(src => src.Difference))
            .ForMember(dest => dest.DoctorClickTime,
             opt => opt.MapFrom(src => src.ItemClickedStatistic.DoctorClickTime))
            .ForMember(dest => dest.CalculatedDoctorClickTime,
             opt => opt.MapFrom(src => src.ItemClickedStatistic.CalculatedDoctorClickTime))
            .ForMember(dest => dest.ProductClickTime,
             opt => opt.MapFrom(src => src.ItemClickedStatistic.ProductClickTime))
            .ForMember(dest => dest.CalculatedProductClickTime,
             opt => opt.MapFrom(src => src.ItemClickedStatistic.CalculatedProductClickTime));
    }
}
