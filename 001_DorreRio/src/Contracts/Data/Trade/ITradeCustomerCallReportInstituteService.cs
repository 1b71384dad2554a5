/*
 * Declares saving an institute customer call report and two reads of saved requests: one with an
 * optional last-updated time, and one for an email and a call report date.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeCustomerCallReportInstituteService
    {
        Task<bool> SaveTradeCustomerCallReportInstituteAsync(CustomerCallReportInstituteCreateDto requests);

        Task<IEnumerable<SaveCustomerCallReportInstituteRequest>> GetSaveTradeCustomerCallReportInstituteRequest(DateTime? lastUpdatedAt = null);

        Task<IEnumerable<SaveCustomerCallReportInstituteRequest>> GetSaveTradeCustomerCallReportInstituteByDateRequest(string email, DateTime callReportDateTime);
    }
}
