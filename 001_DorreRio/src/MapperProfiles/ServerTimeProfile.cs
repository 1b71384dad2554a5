/*
 * Registers AutoMapper maps for server time data: responses convert straight into entities or
 * DTOs, and entities and DTOs convert into each other, all matching members by name.
 */
using AutoMapper;
using AutoMapper.Internal;
using DorreRio.Converters;
using DorreRio.Converters.AutoMapper.ValueConverters;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class ServerTimeProfile : Profile
    {
        public ServerTimeProfile()
        {
            CreateMap<ServerTimeEntity, ServerTimeDto>();
            CreateMap<ServerTimeResponse, ServerTimeEntity>();
            CreateMap<ServerTimeResponse, ServerTimeDto>();
            CreateMap<ServerTimeDto, ServerTimeEntity>();
        }
    }
}
