/*
 * Extends the generic repository for QuizEntity with reads filtered by email address and a
 * DateTime, split into attempted and not attempted. It adds a listing for one email and a lookup
 * and delete by date. A month listing is returned as DateList.
 */
using DorreRio.Entities;
using DorreRio.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    public interface IQuizRepository : IGenericRepository<QuizEntity>
    {
        Task<IEnumerable<QuizEntity>> GetNotAttemptedAsync(string emailAddress, DateTime selectedDateTime);
        Task<IEnumerable<QuizEntity>> GetAttemptedAsync(string emailAddress, DateTime selectedDateTime);
        Task<IEnumerable<QuizEntity>> GetAllQuizsAsync(string emailAddress);
        /// <summary>
        /// Returns a plain Task, so callers get no row count, unlike the inherited DeleteAllAsync,
        /// which returns int.
        /// </summary>
        Task DeleteByDate(DateTime dateTime);
        Task<IEnumerable<QuizEntity>> GetByDateTimeAsync(DateTime time);
        Task<IEnumerable<DateList>> GetAllMonthsAsync();
    }
}
