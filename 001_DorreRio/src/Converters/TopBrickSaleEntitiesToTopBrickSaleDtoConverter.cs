/*
 * Splits a sequence of top-brick sale rows into current-month and year-to-date DTO lists, mapping
 * each row once per list through the injected mapper; a null sequence gives null.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;

namespace DorreRio.Converters
{
    public class TopBrickSaleEntitiesToTopBrickSaleDtoConverter : ITypeConverter<IEnumerable<TopBrickSaleEntity>, TopBrickSaleDto>
    {
        private readonly IMapper _mapper;

        public TopBrickSaleEntitiesToTopBrickSaleDtoConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        public TopBrickSaleDto Convert(IEnumerable<TopBrickSaleEntity> source, TopBrickSaleDto destination, ResolutionContext context)
        {
            if (source == null)
            {
                return null;
            }

            var currentMonth = new List<TopCurrentMonthBrickSaleDto>();
            var yearToDate = new List<TopYearToDateBrickSaleDto>();
            // Both lists therefore keep the source order and the same length, so three rows give
            // three entries in each list; an empty sequence gives two empty lists.
            foreach (var item in source)
            {
                currentMonth.Add(_mapper.Map<TopCurrentMonthBrickSaleDto>(item));
                yearToDate.Add(_mapper.Map<TopYearToDateBrickSaleDto>(item));

            }

            return new TopBrickSaleDto
            {
                CurrentMonth = currentMonth,
                YearToDate = yearToDate
            };
        }
    }
}
