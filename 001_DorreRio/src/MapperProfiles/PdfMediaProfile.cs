/*
 * Maps PDF media both ways between entity and DTO, and from a server response to either, by
 * matching property names.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class PdfMediaProfile : Profile
    {
        public PdfMediaProfile()
        {
            CreateMap<Entities.PdfMediaEntity, PdfMediaDto>();
            CreateMap<PdfMediaDto, Entities.PdfMediaEntity>();

            CreateMap<PdfMediaResponse, Entities.PdfMediaEntity>();
            CreateMap<PdfMediaResponse, PdfMediaDto>();
        }
    }
}
