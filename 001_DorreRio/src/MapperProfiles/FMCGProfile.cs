/*
 * Maps FMCG data from a DTO or server response into the entity, and from the entity into a
 * request, copying same-named properties.
 */
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class FMCGProfile : AutoMapper.Profile
    {
        public FMCGProfile()
        {
            this.CreateMap<FMCGDto, FMCGEntity>();
            this.CreateMap<FMCGEntity, FMCGRequest>();
            this.CreateMap<FMCGResponse, FMCGEntity>();
        }
    }
}
