/*
 * Extends the generic repository for TradeCustomerSurveyEntity with a single-entity save that
 * returns bool. It adds a read filtered by a nullable last-updated time.
 */
using DorreRio.Entities.Trade;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories.Trade
{
    public interface ITradeCustomerSurveyRepository : IGenericRepository<TradeCustomerSurveyEntity>
    {
        Task<bool> SaveTradeCustomerSurveyAsync(TradeCustomerSurveyEntity entity);

        Task<IEnumerable<TradeCustomerSurveyEntity>> GetAllTradeCustomerSurveyAsync(DateTime? lastUpdatedAt);
    }
}
