/*
 * Maps ContactPointResponse into ContactPointEntity and that entity into ContactPointDto; neither
 * reverse direction is registered.
 */
using AutoMapper;
using DorreRio.Entities.Schedule;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class ContactPointProfile : Profile
    {
        public ContactPointProfile()
        {
            CreateMap<ContactPointEntity, ContactPointDto>();
            CreateMap<ContactPointResponse, ContactPointEntity>();
        }
    }
}
