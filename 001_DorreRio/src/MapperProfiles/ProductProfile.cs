/*
 * Maps products both ways between entity and DTO, and from a server response to either, by
 * matching property names.
 */
using AutoMapper;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;

namespace DorreRio.MapperProfiles
{
    public class ProductProfile : Profile
    {
        public ProductProfile()
        {
            CreateMap<Entities.ProductEntity, ProductDto>();
            CreateMap<ProductDto, Entities.ProductEntity>();

            CreateMap<ProductResponse, Entities.ProductEntity>();
            CreateMap<ProductResponse, ProductDto>();
        }
    }
}
