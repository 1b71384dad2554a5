/*
 * Folds a sequence of dashboard analytic rows into one top-brick analysis object by each row's
 * Flag. A CMS row fills the current-month figures and the top-brick sale totals, and a YTD row
 * fills the year-to-date figures. Flags are compared case-insensitively, rows with any other flag
 * are skipped, and a null sequence yields null.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;

namespace DorreRio.Converters
{
    public class DashboardAnalyticEntityToTopBrickSaleTsoAnalyticDtoConverter : ITypeConverter<IEnumerable<DashboardAnalyticEntity>, TopBrickSaleTsoAnalysisDto>
    {
        private readonly IMapper _mapper;

        public DashboardAnalyticEntityToTopBrickSaleTsoAnalyticDtoConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Rows are read in order and each match replaces the earlier value, so with two CMS rows
        /// the last one wins; an empty sequence returns an object with none of these members set.
        /// </summary>
        public TopBrickSaleTsoAnalysisDto Convert(IEnumerable<DashboardAnalyticEntity> source, TopBrickSaleTsoAnalysisDto destination, ResolutionContext context)
        {
            if(source == null)
            {
                return null;
            }

            var destinationResponse = new TopBrickSaleTsoAnalysisDto();
            foreach(var item in source)
            {
                // A CMS row also supplies the top 3, 5, 10 and 20 brick sales, their achievements
                // and the brick count, and no other flag sets these.
                if(string.Equals(item.Flag, "CMS", StringComparison.OrdinalIgnoreCase))
                {
                    destinationResponse.CurrentMonth = new TopSaleStatsTsoAnalysisDto
                    {
                        Sale = item.Sales,
                        Achievement = item.Achievement,
                        LastYearSale = item.LastYearSale,
                        Growth = item.Growth
                    };
                    destinationResponse.Top3Sale = item.MyThreeBrickSale;
                    destinationResponse.Top5Sale = item.MyFiveBrickSale;
                    destinationResponse.Top10Sale = item.MyTenBrickSale;
                    destinationResponse.Top20Sale = item.MyTwentyBrickSale;
                    destinationResponse.Top3SaleAchievement = item.MyThreeBrickSaleAchievement;
                    destinationResponse.Top5SaleAchievement = item.MyFiveBrickSaleAchievement;
                    destinationResponse.Top10SaleAchievement = item.MyTenBrickSaleAchievement;
                    destinationResponse.Top20SaleAchievement = item.MyTwentyBrickSaleAchievement;
                    destinationResponse.TotalBricks = item.MyBrick;
                } else
                {
                    // Reached only for non-CMS rows; flags other than CMS and YTD leave the result
                    // unchanged.
                    if(string.Equals(item.Flag, "YTD", StringComparison.OrdinalIgnoreCase))
                    {
                        destinationResponse.YearToDate = new TopSaleStatsTsoAnalysisDto
                        {
                            Sale = item.Sales,
                            Achievement = item.Achievement,
                            LastYearSale = item.LastYearSale,
                            Growth = item.Growth
                        };
                    }
                }
            }

            return destinationResponse;
        }
    }
}
