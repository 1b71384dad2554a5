/*
 * Maps a location create DTO to a save request by matching property names.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;

namespace DorreRio.MapperProfiles
{
    public class LocationProfile : AutoMapper.Profile
    {
        public LocationProfile()
        {
            CreateMap<LocationCreateDto, SaveLocationRequest>();
        }
    }
}
