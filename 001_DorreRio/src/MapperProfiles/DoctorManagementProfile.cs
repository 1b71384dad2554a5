/*
 * Registers maps for doctor management data and nine related lookup types, such as specialty,
 * qualification, city and practice type. Four blocks cover the same ten types in the same order:
 * response to DTO, response to entity, DTO to entity, and entity to DTO. This lets each type move
 * from a response into both entity and DTO form, and between those two forms either way. A new
 * lookup type needs a line in each of the four blocks.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class DoctorManagementProfile : Profile
    {
        public DoctorManagementProfile()
        {
            // These response-to-DTO maps let response data reach DTOs directly, without first
            // becoming entities.
            CreateMap<DoctorManagementResponse, DoctorManagementDto>();
            CreateMap<DoctorSpecialtyResponse, DoctorSpecialtyDto>();
            CreateMap<DoctorQualificationResponse, DoctorQualificationDto>();
            CreateMap<DoctorDesignationResponse, DoctorDesignationDto>();
            CreateMap<DoctorStyleResponse, DoctorStyleDto>();
            CreateMap<DoctorClassResponse, DoctorClassDto>();
            CreateMap<DoctorWeightageResponse, DoctorWeightageDto>();
            CreateMap<DoctorScheduleDaysResponse, DoctorScheduleDaysDto>();
            CreateMap<DoctorCityResponse, DoctorCityDto>();
            CreateMap<DoctorPracticeTypeResponse, DoctorPracticeTypeDto>();

            // These maps fill entities directly from responses. No map leads from an entity or DTO
            // back to a response type.
            CreateMap<DoctorManagementResponse, DoctorManagementEntity>();
            CreateMap<DoctorSpecialtyResponse, DoctorSpecialtyEntity>();
            CreateMap<DoctorQualificationResponse, DoctorQualificationEntity>();
            CreateMap<DoctorDesignationResponse, DoctorDesignationEntity>();
            CreateMap<DoctorStyleResponse, DoctorStyleEntity>();
            CreateMap<DoctorClassResponse, DoctorClassEntity>();
            CreateMap<DoctorWeightageResponse, DoctorWeightageEntity>();
            CreateMap<DoctorScheduleDaysResponse, DoctorScheduleDaysEntity>();
            CreateMap<DoctorCityResponse, DoctorCityEntity>();
            CreateMap<DoctorPracticeTypeResponse, DoctorPracticeTypeEntity>();

            // This DTO-to-entity block, together with the entity-to-DTO block below, makes DTOs
            // and entities convertible both ways. An edited DTO can therefore be mapped back onto
            // an entity.
            CreateMap<DoctorManagementDto, DoctorManagementEntity>();
            CreateMap<DoctorSpecialtyDto, DoctorSpecialtyEntity>();
            CreateMap<DoctorQualificationDto, DoctorQualificationEntity>();
            CreateMap<DoctorDesignationDto, DoctorDesignationEntity>();
            CreateMap<DoctorStyleDto, DoctorStyleEntity>();
            CreateMap<DoctorClassDto, DoctorClassEntity>();
            CreateMap<DoctorWeightageDto, DoctorWeightageEntity>();
            CreateMap<DoctorScheduleDaysDto, DoctorScheduleDaysEntity>();
            CreateMap<DoctorCityDto, DoctorCityEntity>();
            CreateMap<DoctorPracticeTypeDto, DoctorPracticeTypeEntity>();

            CreateMap<DoctorManagementEntity, DoctorManagementDto>();
            CreateMap<DoctorSpecialtyEntity, DoctorSpecialtyDto>();
            CreateMap<DoctorQualificationEntity, DoctorQualificationDto>();
            CreateMap<DoctorDesignationEntity, DoctorDesignationDto>();
            CreateMap<DoctorStyleEntity, DoctorStyleDto>();
            CreateMap<DoctorClassEntity, DoctorClassDto>();
            CreateMap<DoctorWeightageEntity, DoctorWeightageDto>();
            CreateMap<DoctorScheduleDaysEntity, DoctorScheduleDaysDto>();
            CreateMap<DoctorCityEntity, DoctorCityDto>();
            CreateMap<DoctorPracticeTypeEntity, DoctorPracticeTypeDto>();

            // This self-map copies one DoctorAdditionScheduleDto into another of the same type. It
            // is the only map in this profile that is not between doctor management types.
            CreateMap<DoctorAdditionScheduleDto, DoctorAdditionScheduleDto>();
        }
    }
}
