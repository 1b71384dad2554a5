/*
 * Bundles the data for one top-sale graph: a title, current-month and year-to-date value
 * sequences, and a TopSaleTsoAnalysisDto summary.
 */
using System.Collections.Generic;

namespace DorreRio.Models.Dtos
{
    public class TopSaleGraphDataDto
    {        
        public string Title { get; set; }

        public IEnumerable<TopSaleGraphValuesDto> CurrentMonth { get; set; }

        public IEnumerable<TopSaleGraphValuesDto> YearToDate { get; set; }

        public TopSaleTsoAnalysisDto TopSale { get; set; }
    }
}
