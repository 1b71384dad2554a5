/*
 * Registers two AutoMapper maps for sub-customers that match properties by name: response records
 * to entities, and entities to DTOs.
 */
using AutoMapper;
using DorreRio.Entities.Trade;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Response;
using DorreRio.Models.Response.Trade;

namespace DorreRio.MapperProfiles.Trade
{
    public class SubCustomerProfile : Profile
    {
        public SubCustomerProfile()
        {
            CreateMap<SubCustomerResponse, SubCustomerEntity>();
            CreateMap<SubCustomerEntity, SubCustomerDto>();
        }
    }
}
