/*
 * Declares saving a customer survey and reading all saved survey requests, with an optional
 * last-updated time that defaults to null.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data.Trade
{
    public interface ITradeCustomerSurveyService
    {
        Task<bool> SaveTradeCustomerSurveyAsync(CustomerSurveyCreateDto requests);

        Task<IEnumerable<SaveCustomerSurveyRequest>> GetAllTradeCustomerSurveyAsync(DateTime? lastUpdatedAt = null);
    }
}
