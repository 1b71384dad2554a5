/*
 * Declares saving stock reports and reading them back for analytics: the distinct dates for a
 * field force email, then customer and product views for one date.
 */
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.QueryResults.Doctor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface IAnaylticTradeStockReportService
    {
        /// <summary>
        /// Takes a batch of reports and returns one success flag for the whole batch.
        /// </summary>
        Task<bool> SaveStockReportAsync(IEnumerable<StockReportCreateDto> reports);

        Task<IEnumerable<DateList>> GetStockReportDistinctDate(string fieldForceEmail);

        Task<IEnumerable<AnalyticStockReportProductDto>> GetStockReportCustomerProductByDate(string fieldForceEmailAddress, DateTime selectedDate);

        Task<IEnumerable<AnalyticStockReportCustomerDto>> GetStockReportCustomerByDate(string fieldForceEmailAddress, DateTime selectedDate);
    }
}
