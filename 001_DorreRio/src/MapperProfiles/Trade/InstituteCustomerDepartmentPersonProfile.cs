/*
 * Registers one-way AutoMapper maps for institute customer department persons, from response to
 * entity and from entity to DTO, matching members by name.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles.Trade;

public class InstituteCustomerDepartmentPersonProfile : Profile
{
    public InstituteCustomerDepartmentPersonProfile()
    {
        CreateMap<InstituteCustomerDepartmentPersonResponse, InstituteCustomerDepartmentPersonEntity>();
        CreateMap<InstituteCustomerDepartmentPersonEntity, InstituteCustomerDepartmentPersonDto>();
    }
}
