/*
 * Builds a monthly feedback-average list for one field-force user. Construction sets the title, a
 * current month label and the email from the navigation details. InitializeAsync must run before
 * the collection holds anything. It loads every feedback kind and the values for the navigated
 * email and level code, then matches them by feedback code. Each match becomes a row with a name,
 * a value and four star slots.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Feedback;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.ViewModels
{
    public class AnalyticCallReportFeedBackViewModel : BaseViewModel
    {
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly ICallReportFeedbackService _callReportFeedbackService;

        private string reportingDateTime;
        public string ReportingDateTime
        {
            get => reportingDateTime;
            set => SetProperty(ref reportingDateTime, value);
        }

        private string fieldForceEmailAddress;
        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        public ObservableCollectionFast<AnalyticCallReportFeedbackDto> FeedbackCollection { get; } = new ObservableCollectionFast<AnalyticCallReportFeedbackDto>();

        public AnalyticCallReportFeedBackViewModel(PageNavigationDetails pageNavigationDetails,
                                                   INavigationService navigationService,
                                                   ICallReportFeedbackService callReportFeedbackService) : base(navigationService)
        {
            Title = "Feedback Average";

            _pageNavigationDetails = pageNavigationDetails;

            _callReportFeedbackService = callReportFeedbackService;

            // The format gives an abbreviated month name, a hyphen and a four-digit year from the
            // local clock; the outer ToString returns the same string.
            ReportingDateTime = DateTime.Now.ToString("MMM-yyyy").ToString();

            // This copies the email once at construction, so it is a snapshot of the navigation
            // details at that moment.
            FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail;
        }

        public override async Task InitializeAsync()
        {
            await InitializeFeedbackCollectionAsync();
        }


        #region Helper Methods

        private async Task InitializeFeedbackCollectionAsync()
        {
            var feedbacks = await _callReportFeedbackService.GetAllFeedbacksAsync();

            // The two service calls run one after the other, so values are fetched only after the
            // feedback kinds have arrived.
            var feedbackValues = await _callReportFeedbackService.GetFeedbackValuesAsync(_pageNavigationDetails.FieldForceEmail,
                                                                                     _pageNavigationDetails.LevelCode);

            // This yields one row per feedback kind, in the order the service returns them, so
            // kinds with no recorded value still appear.
            var data = feedbacks.ToList().Select(f =>
            {
                // If feedbackValues is null, this yields null and the row gets only a name; if
                // several values share a code, the first one wins.
                var feedbackValue = feedbackValues?.FirstOrDefault(v => v.FeedbackCode == f.FeedbackCode);

                if (feedbackValue == null)
                {
                    return new AnalyticCallReportFeedbackDto()
                    {
                        FeedbackName = f.FeedbackName,
                    };
                }

                var dto = new AnalyticCallReportFeedbackDto()
                {
                    FeedbackName = f.FeedbackName,
                    FeedbackValue = feedbackValue.FeedbackValue,
                    FeedbackValueName = feedbackValue.FeedbackValueName,
                    Star1 = feedbackValue.FeedbackValue >= 1 ? new StarValueDto() { FontFamily = "FAS" } : new StarValueDto(),
                    Star2 = feedbackValue.FeedbackValue >= 2 ? new StarValueDto() { FontFamily = "FAS" } : new StarValueDto(),
                    Star3 = feedbackValue.FeedbackValue >= 3 ? new StarValueDto() { FontFamily = "FAS" } : new StarValueDto(),
                    Star4 = feedbackValue.FeedbackValue >= 4 ? new StarValueDto() { FontFamily = "FAS" } : new StarValueDto(),
                };

                return dto;
            });

            // Select is lazy, so the projection and matching run only when Reset enumerates the
            // data.
            FeedbackCollection.Reset(data);
        }

        #endregion
    }
}
