/*
 * Holds top-sale summaries as text. TopSaleStatsTsoAnalysisDto carries sale, achievement,
 * last-year sale and growth. TopBrickSaleTsoAnalysisDto holds one of those each for current month
 * and year to date, plus top-3, top-5, top-10 and top-20 sale and achievement strings and a brick
 * count.
 */
namespace DorreRio.Models.Dtos
{
    public class TopSaleStatsTsoAnalysisDto
    {
        public string Sale { get; set; }
        
        public string Achievement { get; set; }
        
        public string LastYearSale { get; set; }
        
        public string Growth { get; set; }
    }

    public class TopBrickSaleTsoAnalysisDto
    {
        /// <summary>
        /// Both period summaries start as fresh instances, so their fields can be set without null
        /// checks. This differs from the customer and plain top-sale variants, whose summaries
        /// start null.
        /// </summary>
        public TopSaleStatsTsoAnalysisDto CurrentMonth { get; set; } = new TopSaleStatsTsoAnalysisDto();
        
        public TopSaleStatsTsoAnalysisDto YearToDate { get; set; } = new TopSaleStatsTsoAnalysisDto();
        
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
