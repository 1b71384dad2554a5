/*
 * Registers AutoMapper conversions for sign-in data. Response objects map to both DTOs and
 * entities, and DTOs and entities map to each other. Authentication data in entity or DTO form
 * also maps to UserDto. Each CreateMap is one-way and matches members by name, so every direction
 * that is used needs its own line.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class AuthenticationProfile : Profile
    {
        public AuthenticationProfile()
        {
            CreateMap<AuthenticationResponse, AuthenticationDto>();
            CreateMap<ApplicationConfigurationResponse, ApplicationConfigurationDto>();
            CreateMap<CallReportLocationConfigurationResponse, CallReportLocationConfigurationDto>();
            CreateMap<ApplicationNamingSchemeResponse, ApplicationNamingSchemeDto>();
            // One AuthenticationResponse source feeds three targets: AuthenticationDto, UserEntity
            // and AuthenticationEntity. Target members with no same-named source member keep their
            // default values.
            CreateMap<AuthenticationResponse, UserEntity>();
            CreateMap<AuthenticationResponse, AuthenticationEntity>();
            CreateMap<ApplicationConfigurationResponse, ApplicationConfigurationEntity>();
            CreateMap<CallReportLocationConfigurationResponse, CallReportLocationConfigurationEntity>();
            CreateMap<ApplicationNamingSchemeResponse, ApplicationNamingSchemeEntity > ();
            CreateMap<AuthenticationDto, AuthenticationEntity>();
            CreateMap<ApplicationConfigurationDto, ApplicationConfigurationEntity>();
            CreateMap<ApplicationNamingSchemeDto, ApplicationNamingSchemeEntity>();
            CreateMap<AuthenticationEntity, AuthenticationDto>();
            CreateMap<ApplicationConfigurationEntity, ApplicationConfigurationDto>();
            CreateMap<ApplicationNamingSchemeEntity, ApplicationNamingSchemeDto>();
            CreateMap<CallReportLocationConfigurationEntity, CallReportLocationConfigurationDto>();

            // A UserDto can be produced from either the entity form or the DTO form of
            // authentication data.
            CreateMap<AuthenticationEntity, UserDto>();
            CreateMap<AuthenticationDto, UserDto>();
        }
    }
}
