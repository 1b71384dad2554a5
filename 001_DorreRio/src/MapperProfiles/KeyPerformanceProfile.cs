/*
 * Defines an AutoMapper profile whose constructor registers no maps.
 */
using AutoMapper;

namespace DorreRio.MapperProfiles
{
    public class KeyPerformanceProfile : Profile
    {
        public KeyPerformanceProfile()
        {
          

        }
    }
}
