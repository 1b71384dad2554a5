/*
 * Chemist exception data flows one way through three maps: DTO to entity, entity to
 * ChemistExceptionRequest, and ChemistExceptionResponse to entity. No map leads from an entity
 * back to a DTO.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class ChemistExceptionProfile : Profile
    {
        public ChemistExceptionProfile()
        {
            CreateMap<ChemistExceptionDto, ChemistExceptionEntity>();
            CreateMap<ChemistExceptionEntity, ChemistExceptionRequest>();
            CreateMap<ChemistExceptionResponse, ChemistExceptionEntity>();
        }
    }
}
