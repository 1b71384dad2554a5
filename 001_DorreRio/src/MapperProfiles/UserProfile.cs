/*
 * Maps user entities to DTOs and, through ReverseMap, DTOs back to entities.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;

namespace DorreRio.MapperProfiles
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            CreateMap<UserEntity, UserDto>();
            CreateMap<UserEntity, UserDto>().ReverseMap();
        }
    }
}
