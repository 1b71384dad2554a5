/*
 * Has the same layout as the customer analysis, with text stats per period and top-N strings.
 */
namespace DorreRio.Models.Dtos
{
    public class TopSaleTsoAnalysisDto
    {
        /// <summary>
        /// Both period summaries start null, and callers must assign them before setting their
        /// fields.
        /// </summary>
        public TopSaleStatsTsoAnalysisDto CurrentMonth { get; set; }

        public TopSaleStatsTsoAnalysisDto YearToDate { get; set; }

        public string Top3SaleAchievement { get; set; }

        public string Top3Sale { get; set; }

        public string Top5SaleAchievement { get; set; }

        public string Top5Sale { get; set; }

        public string Top10SaleAchievement { get; set; }

        public string Top10Sale { get; set; }

        public string Top20SaleAchievement { get; set; }

        public string Top20Sale { get; set; }

        public string TotalBricks { get; set; }
    }
}
