/*
 * Lists the call reports one field-force member filed on one day, adds display details to each,
 * and sends taps on a report to its product details, a feedback form or a map. The constructor
 * copies the date and email out of the injected PageNavigationDetails. InitializeAsync then
 * queries the repository with them, maps the rows through AutoMapper, resolves accompanying senior
 * names, gives each row a distance category and a feedback flag, and loads the result into
 * ReportedDoctorCollection. The same PageNavigationDetails instance is passed on when navigating
 * to the product page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autofac;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using DorreRio.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels
{
    public class AnalyticReportedDoctorViewModel : BaseViewModel
    {
        private string heading;
        private DateTime reportingDateTime;
        private string fieldForceEmailAddress;

        private ICommand syncNowCommand;
        private ICommand selectionChangedCommand;
        private ICommand feedbackClickedCommand;
        private ICommand mapClickedCommand;

        public string Heading
        {
            get => heading;
            set => SetProperty(ref heading, value);
        }

        public DateTime ReportingDateTime
        {
            get => reportingDateTime;
            set => SetProperty(ref reportingDateTime, value);
        }

        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        /// <summary>
        /// Each command is created on first read and cached in its backing field, so every later
        /// read returns the same instance.
        /// </summary>
        public ICommand SyncNowCommand => syncNowCommand ?? (syncNowCommand = new Command(SyncNowAction));

        public ICommand SelectionChangedCommand
        {
            get
            {
                return selectionChangedCommand ?? (selectionChangedCommand =
                    new Command<AnalyticDoctorCallReportDto>(SelectionChangedAction));
            }
        }

        public ICommand FeedbackClickedCommand
        {
            get
            {
                return feedbackClickedCommand ?? (feedbackClickedCommand =
                    new Command<AnalyticDoctorCallReportDto>(FeedbackClickedAction));
            }
        }

        public ICommand MapClickedCommand
        {
            get
            {
                return mapClickedCommand ?? (mapClickedCommand =
                    new Command<AnalyticDoctorCallReportDto>(MapClickedAction));
            }
        }
        

        public ObservableCollectionFast<AnalyticDoctorCallReportDto> ReportedDoctorCollection { get; } =
            new ObservableCollectionFast<AnalyticDoctorCallReportDto>();

        private readonly ISessionService _sessionService;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IDoctorCallReportRepository _reportedDoctorRepository;
        private readonly IMapper _mapper;
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly IEnumerable<CallReportLocationConfigurationDto> callReportLocationConfigurations = new List<CallReportLocationConfigurationDto>();

        public AnalyticReportedDoctorViewModel(
            PageNavigationDetails pageNavigationDetails,
            ISessionService sessionService,
            ISeniorAccompaniedRepository seniorAccompaniedRepository,
            IDoctorCallReportRepository reportedDoctorRepository,
            INavigationService navigationService,
            IMapper mapper) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _sessionService = sessionService;
            _reportedDoctorRepository = reportedDoctorRepository;
            _mapper = mapper;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            // Title and Heading take the doctor term from the session naming scheme instead of a
            // fixed word.
            Title = $"Reported {_sessionService.NamingScheme.Doctor}";
            Heading = $"Select {_sessionService.NamingScheme.Doctor} for more details";
            // With no date on the navigation details, the query date falls back to
            // DateTime.MinValue.
            ReportingDateTime = _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue;
            FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail;
            // Keeps the session's location configurations in a list sorted by ascending Range.
            callReportLocationConfigurations = _sessionService.CallReportLocationConfiguration.OrderBy(x => x.Range).ToList();
        }

        public override async System.Threading.Tasks.Task InitializeAsync()
        {
            await InitializeReportedDoctorCollectionAsync();
        }

        private void SyncNowAction()
        {
            // Starts the day's call-report sync without awaiting it, so the command returns at
            // once. The date comes straight from the navigation details, not from
            // ReportingDateTime.
            SyncAppService.Instance.SyncCallReportForDayAsync(_pageNavigationDetails.SelectedDateTime.Value);
        }

        private void SelectionChangedAction(AnalyticDoctorCallReportDto reportedDoctor)
        {
            if (reportedDoctor == null)
            {
                return;
            }
            // Broadcasts the clear-selection message from this view model before navigating away.
            MessagingCenter.Send(this, "CollectionViewClearSelection");
            // The arguments match AnalyticReportedProductViewModel's constructor parameters, a
            // PageNavigationDetails followed by a Guid, which that page uses to query the products
            // for this report.
            _navigationService.NavigateToAsync<AnalyticReportedProductViewModel>(_pageNavigationDetails,
                reportedDoctor.AnalyticDoctorCallReportGuid);
        }

        private async void FeedbackClickedAction(AnalyticDoctorCallReportDto reportedDoctor)
        {
            // Autofac NamedParameter values bind by constructor parameter name, so these three
            // strings must match the parameter names of CallReportFeedbackCreateViewModel. The
            // email comes from the navigation details, while the date is the report's CreatedAt.
            var parameter = new List<NamedParameter>
            {
                new NamedParameter("doctorCode", reportedDoctor.DoctorCode),
                new NamedParameter("fieldForceEmailAddress", _pageNavigationDetails.FieldForceEmail),
                new NamedParameter("reportDateTime", reportedDoctor.CreatedAt),
            };
            await _navigationService.NavigateToAsync<ViewModels.Analytics.CallReportFeedbackCreateViewModel>(parameter).ConfigureAwait(false);
        }

        private void MapClickedAction(AnalyticDoctorCallReportDto reportedDoctor)
        {
            // Without both coordinates there is nothing to pin, so the tap does nothing.
            if (!reportedDoctor.DeviceLatitude.HasValue || !reportedDoctor.DeviceLongitude.HasValue)
            {
                return;
            }
            var deviceLatLang = new Xamarin.Forms.Maps.Position(reportedDoctor.DeviceLatitude.Value, reportedDoctor.DeviceLongitude.Value);
            var caption = (reportedDoctor.DoctorName ?? "Map");
            // hh is the 12-hour hour with no AM/PM marker, so a call at 14:05 and one at 02:05
            // both show as 02:05.
            var date = reportedDoctor.CreatedAt.ToString("hh:mm dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            _navigationService.NavigateToAsync<MapViewViewModel>(deviceLatLang, caption, date);
        }

        private async System.Threading.Tasks.Task InitializeReportedDoctorCollectionAsync()
        {
            // ConfigureAwait(true) resumes on the captured context, so the mapping and the final
            // collection reset run there too.
            System.Collections.Generic.IEnumerable<AnalyticDoctorCallReportQueryResult>
             reportQueryResults = await _reportedDoctorRepository
                .GetReportingDoctorsAsync(reportingDateTime, fieldForceEmailAddress).ConfigureAwait(true);

            // A null or empty result returns early and leaves ReportedDoctorCollection unchanged.
            if (reportQueryResults == null || !reportQueryResults.Any())
            {
                return;
            }

            IEnumerable<AnalyticDoctorCallReportDto> reportedDoctorDtos =
                _mapper.Map<IEnumerable<AnalyticDoctorCallReportDto>>(reportQueryResults);

            // Senior names are resolved only when SeniorAccompaniedId holds a comma-separated
            // list. Each part is looked up by code, one awaited repository call at a time, and
            // each senior found has its name appended followed by ", ". For "S1,S2" with both
            // found, the result is "Name1, Name2, ". Codes with no match are skipped.
            foreach (var entity in reportedDoctorDtos)
            {
                string SeniorAccompanied = null;
                if (entity.SeniorAccompaniedId != null && entity.SeniorAccompaniedId.Contains(","))
                {
                    foreach (var seniorid in entity.SeniorAccompaniedId.Split(","))
                    {

                        var senior = await _seniorAccompaniedRepository.GetByCodeAsync(seniorid);
                        if (senior != null)
                        {
                            SeniorAccompanied = SeniorAccompanied + senior.SeniorAccompaniedName + ", ";
                        }
                    }
                }
                // A single code with no comma, or a list in which no code matched, leaves
                // SeniorAccompanied as AutoMapper set it.
                entity.SeniorAccompanied = SeniorAccompanied == null ? entity.SeniorAccompanied : SeniorAccompanied;
                SeniorAccompanied = null;
            }

            reportedDoctorDtos.ForEach(dfa =>
            {
                double distance = dfa.Distance;
                // Picks the first configuration, in ascending Range order, whose Range is strictly
                // greater than the distance. With ranges 50, 200 and 500, a distance of 120 gets
                // the 200 entry, and a distance of exactly 200 gets the 500 entry. A distance of
                // 500 or more matches nothing, which leaves the category title, icon and colour
                // null.
                var config = _sessionService.CallReportLocationConfiguration.OrderBy(x => x.Range).FirstOrDefault(config => config.Range > distance);
                dfa.DistanceCategoryDisplayName = config?.Title;
                dfa.DistanceCategoryDisplayIcon = config?.Icon;
                dfa.DistanceCategoryDisplayColour = config?.Color;
                // Feedback is a senior's coaching on another member's calls, never on the user's own.
                dfa.IsFeedbackEnabled = _sessionService.Configuration.IsCoachingEnabled
                    && !string.Equals(fieldForceEmailAddress, _sessionService.CurrentUser.EmailAddress, StringComparison.OrdinalIgnoreCase);
            });

            // Replaces the displayed rows with the enriched DTOs in one call.
            ReportedDoctorCollection.Reset(reportedDoctorDtos);

        }
    }
}
