/*
 * Registers one AutoMapper map that copies same-named properties from ExceptionEntity to
 * ExceptionDto.
 */
namespace DorreRio.MapperProfiles;

using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;

public class ExceptionProfile: Profile
{
    public ExceptionProfile()
    {
        CreateMap<ExceptionEntity, ExceptionDto>();
    }
}
