/*
 * AutoMapper type converter that folds a sequence of dashboard analytic rows into one top-customer
 * sales summary. Each row's Flag decides where its figures go. A "CMS" row fills the current-month
 * stats, the top 3, 5, 10 and 20 customer sales with their achievements, and the brick total. A
 * "YTD" row fills the year-to-date stats, and rows with any other flag are ignored.
 */
using AutoMapper;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;

namespace DorreRio.Converters
{
    public class DashboardAnalyticEntityToTopCustomerSaleAnalyticDtoConverter : ITypeConverter<IEnumerable<DashboardAnalyticEntity>, TopCustomerSaleTsoAnalysisDto>
    {
        private readonly IMapper _mapper;

        public DashboardAnalyticEntityToTopCustomerSaleAnalyticDtoConverter(IMapper mapper)
        {
            _mapper = mapper;
        }

        public TopCustomerSaleTsoAnalysisDto Convert(IEnumerable<DashboardAnalyticEntity> source,
            TopCustomerSaleTsoAnalysisDto destination, ResolutionContext context)
        {
            // A null source gives null, while an empty sequence gives a DTO with every section
            // left at its default.
            if (source == null) return null;

            var result = new TopCustomerSaleTsoAnalysisDto();

            foreach (var entity in source)
            {
                // Flags are compared ignoring case, so "cms" also matches; if several rows share a
                // flag, the last one wins because each overwrites the earlier assignment.
                if (string.Equals(entity.Flag, "CMS", StringComparison.OrdinalIgnoreCase))
                {
                    // The four headline figures for the month are copied field by field into a new
                    // stats object.
                    result.CurrentMonth = new TopSaleStatsTsoAnalysisDto
                    {
                        Sale = entity.Sales,
                        Achievement = entity.Achievement,
                        LastYearSale = entity.LastYearSale,
                        Growth = entity.Growth
                    };
                    result.Top3Sale = entity.MyThreeCustomerSale;
                    result.Top5Sale = entity.MyFiveCustomerSale;
                    result.Top10Sale = entity.MyTenCustomerSale;
                    result.Top20Sale = entity.MyTwentyCustomerSale;
                    result.Top3SaleAchievement = entity.MyThreeCustomerSaleAchievement;
                    result.Top5SaleAchievement = entity.MyFiveCustomerSaleAchievement;
                    result.Top10SaleAchievement = entity.MyTenCustomerSaleAchievement;
                    result.Top20SaleAchievement = entity.MyTwentyCustomerSaleAchievement;
                    result.TotalBricks = entity.MyBrick;
                }
                else if (string.Equals(entity.Flag, "YTD", StringComparison.OrdinalIgnoreCase))
                {
                    // Year-to-date takes only the four headline figures, so the top-N and brick
                    // fields come from the CMS row alone and stay at their defaults if no such row
                    // exists.
                    result.YearToDate = new TopSaleStatsTsoAnalysisDto
                    {
                        Sale = entity.Sales,
                        Achievement = entity.Achievement,
                        LastYearSale = entity.LastYearSale,
                        Growth = entity.Growth
                    };
                }
            }

            return result;
        }
    }
}
