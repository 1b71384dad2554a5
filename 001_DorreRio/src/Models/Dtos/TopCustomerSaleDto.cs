/*
 * Groups top customer sales into current-month and year-to-date row sequences. Both stay null
 * until set.
 */
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class TopCustomerSaleDto
    {
        public IEnumerable<TopCurrentMonthCustomerSaleDto> CurrentMonth { get; set; }

        public IEnumerable<TopYearToDateCustomerSaleDto> YearToDate { get; set; }
    }
}
