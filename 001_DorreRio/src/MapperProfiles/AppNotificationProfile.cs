/*
 * AutoMapper profile for app notifications. The entity and the DTO map to each other, and the
 * response maps one way into both. The entity and the DTO also map one way into the save request,
 * which has no map back.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class AppNotificationProfile : Profile
    {
        public AppNotificationProfile()
        {
            CreateMap<AppNotificationEntity, AppNotificationDto>();
            CreateMap<AppNotificationDto, AppNotificationEntity>();

            CreateMap<AppNotificationResponse, AppNotificationEntity>();
            CreateMap<AppNotificationResponse, AppNotificationDto>();

            CreateMap<AppNotificationDto, SaveAppNotificationRequest>();
            CreateMap<AppNotificationEntity , SaveAppNotificationRequest>();

       }
    }
}
