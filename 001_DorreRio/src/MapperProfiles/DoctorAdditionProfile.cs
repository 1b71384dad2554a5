/*
 * Registers maps for a three-level doctor addition model (addition, schedule, picture) across DTO,
 * entity, request and response types. Each level gets its own map for every direction used,
 * because AutoMapper converts a nested member or collection element of a different type only when
 * a map exists for that pair.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class DoctorAdditionProfile : Profile
    {
        public DoctorAdditionProfile()
        {
            // These self-maps let a DTO be mapped onto a new or existing DTO of the same type,
            // copying its field values level by level.
            CreateMap<DoctorAdditionDto, DoctorAdditionDto>();
            CreateMap<DoctorAdditionScheduleDto, DoctorAdditionScheduleDto>();
            CreateMap<DoctorAdditionSchedulePictureDto, DoctorAdditionSchedulePictureDto>();   
            CreateMap<DoctorAdditionDto, DoctorAdditionEntity>();
            CreateMap<DoctorAdditionScheduleDto, DoctorAdditionScheduleEntity>();
            CreateMap<DoctorAdditionSchedulePictureDto, DoctorAdditionSchedulePictureEntity>();
            CreateMap<DoctorAdditionEntity, DoctorAdditionDto>();
            CreateMap<DoctorAdditionScheduleEntity, DoctorAdditionScheduleDto>();
            CreateMap<DoctorAdditionSchedulePictureEntity, DoctorAdditionSchedulePictureDto>();
            // Entity-to-request and response-to-entity maps run one way only; there is no
            // request-to-entity map.
            CreateMap<DoctorAdditionEntity, DoctorAdditionRequest>();
            CreateMap<DoctorAdditionScheduleEntity, DoctorAdditionScheduleRequest>();
            CreateMap<DoctorAdditionSchedulePictureEntity, DoctorAdditionSchedulePictureRequest>();
            CreateMap<DoctorAdditionResponse, DoctorAdditionEntity>();
            CreateMap<DoctorAdditionScheduleResponse, DoctorAdditionScheduleEntity>();
            CreateMap<DoctorAdditionSchedulePictureResponse, DoctorAdditionSchedulePictureEntity>();
        }
    }
}
