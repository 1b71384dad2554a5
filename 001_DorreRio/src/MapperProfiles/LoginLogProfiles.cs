/*
 * Maps a login log DTO to its entity by matching property names.
 */
using DorreRio.Entities;
using DorreRio.Models.Dtos;

namespace DorreRio.MapperProfiles
{
    public class LoginLogProfiles : AutoMapper.Profile
    {
        public LoginLogProfiles()
        {
            this.CreateMap<LoginLogDto, LoginLogEntity>();
        }
    }
}
