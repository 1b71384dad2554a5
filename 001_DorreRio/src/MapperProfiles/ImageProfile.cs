/*
 * Maps an image create DTO to a save request by matching property names.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;

namespace DorreRio.MapperProfiles
{
    public class ImageProfile : AutoMapper.Profile
    {
        public ImageProfile()
        {
            CreateMap<ImageCreateDto, SaveImageRequest>();
        }
    }
}
