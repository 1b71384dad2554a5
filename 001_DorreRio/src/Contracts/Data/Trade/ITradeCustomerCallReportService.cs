/*
 * Declares saving a customer call report and two reads of saved requests: one with an optional
 * last-updated time defaulting to null, and one filtered by email and call report date.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeCustomerCallReportService
    {
        Task<bool> SaveTradeCustomerCallReportAsync(CustomerCallReportCreateDto requests);

        Task<IEnumerable<SaveCustomerCallReportRequest>> GetSaveTradeCustomerCallReportRequest(DateTime? lastUpdatedAt = null);

        Task<IEnumerable<SaveCustomerCallReportRequest>> GetSaveTradeCustomerCallReportByDateRequest(string email, DateTime callReportDateTime);
    }
}
