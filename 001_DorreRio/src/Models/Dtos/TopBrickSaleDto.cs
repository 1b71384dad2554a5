/*
 * Groups top brick sales into a current-month sequence and a year-to-date sequence. Both are null
 * until set.
 */
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class TopBrickSaleDto
    {
        public IEnumerable<TopCurrentMonthBrickSaleDto> CurrentMonth { get; set; }

        public IEnumerable<TopYearToDateBrickSaleDto> YearToDate { get; set; }
    }
}
