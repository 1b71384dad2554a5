/*
 * Extends the generic repository for AnalyticTradeStockReportEntity with a distinct-date listing
 * for one field force email. It adds two reads for one email and date that return DTOs rather than
 * entities.
 */
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface IAnalyticTradeStockReportRepository : IGenericRepository<AnalyticTradeStockReportEntity>
    {
        Task<IEnumerable<DateList>> GetStockReportDistinctDate(string fieldForceEmail);
        /// <summary>
        /// Takes the same arguments as GetStockReportCustomerByDate but yields
        /// AnalyticStockReportProductDto rows instead of AnalyticStockReportCustomerDto.
        /// </summary>
        Task<IEnumerable<AnalyticStockReportProductDto>> GetStockReportCustomerProductByDate(
    string fieldForceEmailAddress, DateTime selectedDate);

        Task<IEnumerable<AnalyticStockReportCustomerDto>> GetStockReportCustomerByDate(
    string fieldForceEmailAddress, DateTime selectedDate);
    }
}
