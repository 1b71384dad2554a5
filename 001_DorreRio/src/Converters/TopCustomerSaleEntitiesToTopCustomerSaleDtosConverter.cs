/*
 * Splits a sequence of top-customer sale rows into current-month and year-to-date DTO lists,
 * mapping each row once per list through the injected mapper; a null sequence gives null.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;

namespace DorreRio.Converters
{
    public class TopCustomerSaleEntitiesToTopCustomerSaleDtosConverter : ITypeConverter<IEnumerable<TopCustomerSaleEntity>, TopCustomerSaleDto>
    {
        private readonly IMapper _mapper;

        public TopCustomerSaleEntitiesToTopCustomerSaleDtosConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        public TopCustomerSaleDto Convert(IEnumerable<TopCustomerSaleEntity> source, TopCustomerSaleDto destination, ResolutionContext context)
        {
            if(source == null)
            {
                return null;
            }

            var currentMonth = new List<TopCurrentMonthCustomerSaleDto>();
            var yearToDate = new List<TopYearToDateCustomerSaleDto>();
            // Both lists therefore keep the source order and the same length, so four rows give
            // four entries in each list; an empty sequence gives two empty lists.
            foreach (var item in source)
            {
                currentMonth.Add(_mapper.Map<TopCurrentMonthCustomerSaleDto>(item));
                yearToDate.Add(_mapper.Map<TopYearToDateCustomerSaleDto>(item));

            }

            return new TopCustomerSaleDto
            {
                CurrentMonth = currentMonth,
                YearToDate = yearToDate
            };
        }
    }
}
