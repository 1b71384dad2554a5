/*
 * Holds the AutoMapper instance that derived data services use for conversions.
 */
using AutoMapper;

namespace DorreRio.Services.Data.Base
{
    public class DataServiceBase
    {
        protected readonly IMapper _mapper;

        public DataServiceBase(IMapper mapper)
        {
            _mapper = mapper;
        }
    }
}
