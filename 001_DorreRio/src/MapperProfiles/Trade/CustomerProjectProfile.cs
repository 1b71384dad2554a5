/*
 * Registers one-way AutoMapper maps for customer projects, from response to entity and from entity
 * to DTO, matching members by name.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles.Trade;

public class CustomerProjectProfile : Profile
{
    public CustomerProjectProfile()
    {
        CreateMap<CustomerProjectResponse, CustomerProjectEntity>();
        CreateMap<CustomerProjectEntity, CustomerProjectDto>();
    }
}
