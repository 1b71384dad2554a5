/*
 * Maps remarks both ways between entity and DTO, and from a server response to either, by matching
 * property names.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class RemarkProfile : Profile
    {
        public RemarkProfile()
        {
            CreateMap<Entities.RemarkEntity, RemarkDto>();
            CreateMap<RemarkDto, Entities.RemarkEntity>();

            CreateMap<RemarkResponse, Entities.RemarkEntity>();
            CreateMap<RemarkResponse, RemarkDto>();
        }
    }
}
