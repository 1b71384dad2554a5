/*
 * Shows the dates on which a chosen analytics or report page has data, and opens that page for the
 * date the user picks. The shared PageNavigationDetails carries the target page types and, once a
 * date is picked, the selected date, so the next view model reads that date from the same object.
 * InitializeCollection chooses one date source by target type: local repositories, services
 * resolved from AppContainer, or two HTTP endpoints. It then loads the result into
 * DateItemCollection. Picking a date writes it into the navigation details and navigates on with
 * them as the only parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Requests.Expense;
using DorreRio.Models.Response.KeyPerformance;
using DorreRio.Services;
using DorreRio.ViewModels.Schedule;
using LanriZa.HttpClient;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class DateSelectionViewModel : BaseViewModel
    {
        #region Field
        /// <summary>
        /// Turned on only for the reported-doctor target, and nothing in this view model turns it
        /// off again.
        /// </summary>
        private bool isCountVisible;
        #endregion Field
        #region Service
        private readonly PageNavigationDetails _pageNavDetails;
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;

        #endregion Service


        #region Property
        public bool IsCountVisible
        {
            get => isCountVisible;
            set => SetProperty(ref isCountVisible, value);
        }

        #endregion Property

        #region Command
        /// <summary>
        /// Typed as Command&lt;DateList&gt;, so the item passed from the view is handed to
        /// SelectionChangedAction as a DateList. The command is created once and then reused.
        /// </summary>
        public ICommand SelectionChangedCommand { get => selectionChangedCommand ?? (selectionChangedCommand = new Command<DateList>(SelectionChangedAction)); }
        ObservableCollectionFast<DateList> dateItemCollection = new ObservableCollectionFast<DateList>();
        private ICommand selectionChangedCommand;

        public ObservableCollectionFast<DateList> DateItemCollection => dateItemCollection;
        #endregion Command

        #region Contractor

        public DateSelectionViewModel(
            PageNavigationDetails pageNavDetails,
            INavigationService navigationService,
            IHttpClientService httpClientService,
            ISessionService sessionService) : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _httpClientService = httpClientService;
            _sessionService = sessionService;
        }
        #endregion Contractor

        #region Initialize
        public override async Task InitializeAsync()
        {
            await this.InitializeCollection().ConfigureAwait(false);
        }
        #endregion Initialize 

        private async void SelectionChangedAction(DateList dateItem)
        {
            // A null item is ignored, so clearing the selection does not navigate.
            if (dateItem == null)
            {
                return;
            }

            // Changes the shared navigation details. AnalyticTradeOrderViewModel, for example,
            // reads SelectedDateTime from this same object in its constructor.
            _pageNavDetails.SelectedDateTime = dateItem.DateTime;

            // Navigates to the types in ViewModelNavigateTo, passing the updated navigation
            // details as the single parameter.
            await this._navigationService.NavigateToNextViewModelAsync<DateSelectionViewModel>(this,
                _pageNavDetails.ViewModelNavigateTo,
                new object[] { _pageNavDetails });
        }


        private async Task InitializeCollection()
        {
            IEnumerable<DateList> dateItems = null;
            // Branches are tested in order, and the first target type found in ViewModelNavigateTo
            // picks the source. If it contains several of the listed types, only the earliest
            // branch runs; if it contains none, dateItems stays null.
            if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(DoctorSummaryViewModel)))
            {
                dateItems = await this.GetDoctorSummaryCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticsFieldForceAttendanceViewModel)))
            {
                dateItems = await this.GetReportingAttendanceCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticCallReportFeedBackViewModel)))
            {
                dateItems = await this.GetAnalyticCallReportFeedbackCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticReportedDoctorViewModel)))
            {
                // Set before the awaited load, so the flag is already on by the time the dates
                // arrive.
                IsCountVisible = true;
                dateItems = await this.GetReportingLogCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticDoctorPlannedViewModel)))
            {
                dateItems = await this.GetAnalyticDoctorPlannedCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(ScheduleViewModel)))
            {
                dateItems = await this.GetScheduleCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(MapViewViewModel)))
            {
                // The map target lists the same reported-doctor dates as the reporting log target.
                dateItems = await this.GetSampleReportingCollection().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(KeyPerformanceIndicatorViewModel)))
            {
                dateItems = await this.GetKeyPerformanceCollectionAsync().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(QuizViewModel)))
            {
                dateItems = await this.GetQuizCollectionAsync().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(Expense.ExpenseMainViewModel)))

            {
                dateItems = await this.GetExpenseCollectionAsync().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(Trade.CustomerSelectionForTradeOrderViewModel)))

            {
                dateItems = await this.GetTradeOrderCollectionAsync().ConfigureAwait(true);
            }
            else if (_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticStockReportViewModel)))

            {
                dateItems = await this.GetStockReportCollectionAsync().ConfigureAwait(true);
            }
            else if(_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticCustomerCallReportViewModel)))
            {
                dateItems = await this.GetCustomerCallReportCollectionAsync().ConfigureAwait(true);
            }
            else if(_pageNavDetails.ViewModelNavigateTo.Contains(typeof(AnalyticCustomerCallReportInstituteViewModel)))
            {
                dateItems = await this.GetCustomerCallReportInstituteCollectionAsync().ConfigureAwait(true);
            }

            // A null or empty result leaves DateItemCollection as it was rather than clearing it.
            if (dateItems == null || !dateItems.Any())
            {
                return;
            }

            // Reset replaces the contents with the chosen dates in one step.
            DateItemCollection.Reset(dateItems);
        }

        private async Task<IEnumerable<DateList>> GetScheduleCollection()
        {
            // Repositories are resolved from AppContainer on each call instead of being injected,
            // so each load asks the container again.
            return await AppContainer.Resolve<Contracts.Repositories.IScheduleRepository>().GetDistinctDates(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetDoctorSummaryCollection()
        {
            // Unlike most sources here, this query takes no field force email.
            return await AppContainer.Resolve<Contracts.Repositories.IDoctorCallReportRepository>().GetDoctorSummaryDistinctDate().ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetAnalyticCallReportFeedbackCollection()
        {
            return await AppContainer.Resolve<Contracts.Repositories.ICallReportFeedbackRepository>().GetDistinctDates(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);

        }

        private async Task<IEnumerable<DateList>> GetReportingAttendanceCollection()
        {
            // This query also takes no field force email.
            return await AppContainer.Resolve<Contracts.Repositories.IDoctorCallReportRepository>().GetReportedDoctorDistinctDatesForAttendance().ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetReportingLogCollection()
        {
            return await AppContainer.Resolve<Contracts.Repositories.IDoctorCallReportRepository>().GetReportedDoctorDistinctDates(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetSampleReportingCollection()
        {
            return await AppContainer.Resolve<Contracts.Repositories.IDoctorCallReportRepository>().GetReportedDoctorDistinctDates(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetAnalyticDoctorPlannedCollection()
        {
            return await AppContainer.Resolve<Contracts.Repositories.IScheduleRepository>().GetAnalyticDoctorPlannedDistinctDates(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetKeyPerformanceCollectionAsync()
        {
            // The placeholder is replaced by the field force email to form the relative path,
            // which is then passed through GetApiVNextUri.
            var uri = "kpi/month/{fieldForceEmailAddress}"
                .Replace("{fieldForceEmailAddress}", _pageNavDetails.FieldForceEmail);

            var keyPerformanceMonthResponse = await _httpClientService
                .GetAsync<IEnumerable<KeyPerformanceMonthResponse>>(_sessionService.GetApiVNextUri(uri));

            // As with the expense request, a null response yields an empty set.
            if (keyPerformanceMonthResponse == null)
            {
                return new HashSet<DateList>();
            }

            // Each month record becomes one DateList built from YearMonth, and ToList builds the
            // sequence once.
            return keyPerformanceMonthResponse.Select(r => new DateList(r.YearMonth)).ToList();
        }

        private async Task<IEnumerable<DateList>> GetQuizCollectionAsync()
        {
            // No field force filter is passed; every month the quiz repository returns is listed.
            return await AppContainer.Resolve<Contracts.Repositories.IQuizRepository>().GetAllMonthsAsync();
        }

        private async Task<IEnumerable<DateList>> GetExpenseCollectionAsync()
        {
            // Sends both the viewed field force member's email and level and the signed-in user's
            // email and level.
            var request = new GetTravellingExpenseDatesRequest
            {
                FieldForceEmailAddress = _pageNavDetails.FieldForceEmail,
                FieldForceLevelCode = _pageNavDetails.LevelCode,
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                UserLevelCode = _sessionService.CurrentUser.LevelCode
            };

            var results = await _httpClientService.GetAsync<IEnumerable<DorreRio.Models.Response.Expense.TravellingExpenseDateResponse>>(
                _sessionService.GetApiVNextUri("travellingexpense/monthyear"),
                request);

            // A null response yields an empty set rather than null, and InitializeCollection
            // treats both the same way.
            if (results == null)
            {
                return new HashSet<DateList>();
            }

            // This is a deferred Select, so the DateList objects are built again each time it is
            // enumerated: once by Any and again by Reset.
            return results.Select(r => new DateList(r.ExpenseDate));
        }

        private async Task<IEnumerable<DateList>> GetTradeOrderCollectionAsync()
        {
            // Trade order, stock and customer call report dates come from services resolved from
            // AppContainer, each filtered by the field force email.
            return await AppContainer.Resolve<IAnalyticTradeOrderService>().GetTradeOrderDistinctDate(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }

        private async Task<IEnumerable<DateList>> GetStockReportCollectionAsync()
        {
            return await AppContainer.Resolve<IAnaylticTradeStockReportService>().GetStockReportDistinctDate(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }
        private async Task<IEnumerable<DateList>> GetCustomerCallReportCollectionAsync()
        {
            return await AppContainer.Resolve<IAnalyticCustomerCallReportService>().GetCustomerCallReportDistinctDate(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }
        private async Task<IEnumerable<DateList>> GetCustomerCallReportInstituteCollectionAsync()
        {
            return await AppContainer.Resolve<IAnalyticCustomerCallReportInstituteService>().GetCustomerCallReportInstituteDistinctDate(_pageNavDetails.FieldForceEmail).ConfigureAwait(false);
        }


    }

}
