/*
 * Reads and prunes rows of the local Quiz table through the database service inherited from the
 * generic repository. Monthly queries match CreatedAt by its 'yyyy-MM' text, so a quiz belongs to
 * the month it was created in. Most reads report failures to App Center and return null, so a null
 * result means either no data or an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Constants;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models;


using Microsoft.AppCenter.Crashes;



namespace DorreRio.Repositories
{
    public class QuizRepository : GenericRepository<QuizEntity>, IQuizRepository
    {
        /// <summary>
        /// Supplies the current user's email for GetAllMonthsAsync; the other queries take the
        /// email from the caller.
        /// </summary>
        private readonly ISessionService _sessionService;
        public QuizRepository(IDatabaseService databaseService,ISessionService sessionService) : base(databaseService)
        {
            _sessionService = sessionService;
        }

        public async Task<IEnumerable<QuizEntity>> GetNotAttemptedAsync(string emailAddress, DateTime dateTime)
        {
            try
            {
                var quizzes = await _databaseService.DbContext.QueryAsync<QuizEntity>($"SELECT * FROM Quiz WHERE AttemptedOption is null " +
                                                                                      $"AND strftime('%Y-%m', CreatedAt) = '{dateTime:yyyy-MM}' " +
                                                                                      "AND EmailAddress = ? ", emailAddress).ConfigureAwait(false);
                // An empty result yields null rather than an empty list, the same as a failure
                // does.
                if (quizzes == null || !quizzes.Any()) return null;
                // Keeps quizzes already started and not yet ended, e.g. start 09:00 and end 17:00
                // passes at 12:00 but not at 17:00; the clock is read again for each row.
                return quizzes.Where(q=>q.StartDateTime <= DateTime.Now).Where(q=>q.EndDateTime > DateTime.Now).ToList();
            
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return null;
            }
        }

        public async Task<IEnumerable<QuizEntity>> GetAttemptedAsync(string emailAddress, DateTime dateTime)
        {
            try
            {
                // Unlike the not-attempted query, no start/end window is applied here.
                return await _databaseService.DbContext.QueryAsync<QuizEntity>($"SELECT * FROM Quiz WHERE AttemptedOption is not null " +
                                                                               $"AND strftime('%Y-%m', CreatedAt) = '{dateTime:yyyy-MM}' " +
                                                                               "AND EmailAddress = ? ", emailAddress).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return null;
            }
        }
        public async Task DeleteByDate(DateTime dateTime)
        {
            var date = dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // date() reduces CreatedAt to local 'yyyy-MM-dd', which is compared as text with the
            // full timestamp; since a shorter prefix sorts first, a row from the same day as
            // dateTime is removed too. Failures are not caught here.
            await _databaseService.DbContext.ExecuteAsync($"DELETE FROM Quiz WHERE date(CreatedAt, 'localtime') < \"{date}\"").ConfigureAwait(false);
        }
        public async Task<IEnumerable<QuizEntity>> GetByDateTimeAsync(DateTime time)
        {
            try
            {
                // Only QuizCode, AttemptedOption and UpdatedAt are filled on the returned
                // entities, the rest keep default values, and rows of every email address are
                // included.
                return await _databaseService.DbContext.QueryAsync<QuizEntity>($"SELECT QuizCode, AttemptedOption, UpdatedAt FROM Quiz " +
                                                                             $"WHERE UpdatedAt > '{time:yyyy-MM-dd HH:mm:ss}'").ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                return null;
            }
        }

        public async Task<IEnumerable<QuizEntity>> GetAllQuizsAsync(string emailAddress)
        {
            return await GetWhereAsync(q => q.EmailAddress == emailAddress).ConfigureAwait(false);
        }
        public async Task<IEnumerable<DateList>> GetAllMonthsAsync()
        {
            var email = _sessionService.CurrentUser.EmailAddress;
            // Yields one row per distinct month as 'MM-yyyy' text, e.g. '05-2024', mapped to
            // DateList.DateTime; CurrentUser must be set.
            return await _databaseService.DbContext.QueryAsync<DateList>(
                "SELECT DISTINCT strftime('%m-%Y', CreatedAt) AS DateTime FROM Quiz WHERE EmailAddress = ?", email).ConfigureAwait(false);
        }
    }
}
