/*
 * Removes quiz records older than a given number of days, counted back from the app's calculated
 * time, and reports any failure to App Center Crashes instead of throwing.
 */
using System;
using System.Collections.Generic;

using DorreRio.Contracts.Repositories;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    public class QuizServices
    {
        readonly IQuizRepository _quizRepository;
        readonly AppTimeManagementService _timeManagementService;
        public QuizServices(IQuizRepository quizRepository, AppTimeManagementService timeManagementService)
        {
            _quizRepository = quizRepository;
            _timeManagementService = timeManagementService;
        }
        public void DeleteOldData(int days)
        {
            try
            {
                // For example, with days = 7 the cut-off passed to DeleteByDate is the calculated
                // time minus seven days.
                var dateTime = _timeManagementService.GetCalculatedDateTime().Subtract(TimeSpan.FromDays(days));
                _quizRepository.DeleteByDate(dateTime);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, default(Dictionary<string, string>));
            }
        }
    }
}
