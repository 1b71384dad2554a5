/*
 * Lists the days on which one doctor is planned for a field-force member, for the selected date.
 * The doctor code and navigation details come in through the constructor, where the view model is
 * built from the planned-doctor list. InitializeAsync builds a query from them, asks the schedule
 * service for the matching days, and puts the result into ScheduleDateCollection.
 */
using System.Threading.Tasks;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticDoctorPlannedDateViewModel : BaseViewModel
    {
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly string _doctorCode;
        private readonly IScheduleService _scheduleService;

        /// <summary>
        /// The collection object is created once and only its contents change, so a binding made
        /// before loading still sees the results.
        /// </summary>
        public ObservableCollectionFast<Models.QueryResults.Doctor.AnalyticDoctorPlannedScheduleDateResult> ScheduleDateCollection { get; } =
            new ObservableCollectionFast<Models.QueryResults.Doctor.AnalyticDoctorPlannedScheduleDateResult>();

        public AnalyticDoctorPlannedDateViewModel(
            PageNavigationDetails pageNavigationDetails,
            string doctorCode,
            INavigationService navigationService,
            IScheduleService scheduleService
        ) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _doctorCode = doctorCode;
            _scheduleService = scheduleService;

            Title = "Planned Days";
        }

        public override async Task InitializeAsync()
        {
            await InitializeScheduleDateCollectionAsync().ConfigureAwait(false);
        }

        private async Task InitializeScheduleDateCollectionAsync()
        {
            // A missing selected date is sent as DateTime.MinValue instead of throwing, so the
            // query always has a date.
            var query = new AnalyticDoctorPlannedScheduleDateQuery
            {
                DoctorCode = _doctorCode,
                FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                SelectedDateTime = _pageNavigationDetails.SelectedDateTime ?? System.DateTime.MinValue
            };

            // ConfigureAwait(true) resumes on the context that started this method, so the
            // collection update below runs where the load began.
            var samples = await _scheduleService.GetDoctorPlannedScheduleDateAsync(query).ConfigureAwait(true);

            // The results are wrapped in a new collection and passed to Reset, which replaces the
            // contents rather than adding to them.
            ScheduleDateCollection.Reset(new ObservableCollectionFast<Models.QueryResults.Doctor.AnalyticDoctorPlannedScheduleDateResult>(samples));
        }
    }
}
