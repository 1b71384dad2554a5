/*
 * Backs a selectable list of doctors or customers, loaded according to the navigation route and
 * grouped for display, with text search, optional distance filtering and navigation to the next
 * screen on selection. InitializeAsync picks a DoctorMode from the route and the schedule setting,
 * one of the Initialize methods fills rawDoctors and colours each entry by distance, and
 * GetGroupedDoctors turns that list into DoctorList. Search, the slider and radius filtering all
 * read rawDoctors and replace DoctorList and ItemCount, so rawDoctors is the shared working set.
 * FilterDoctorsByRadiusAsync first keeps a copy in unFilteredDoctors, which
 * FilteredByRadiusChangedAction later draws from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using DorreRio.Enums;
using DorreRio.Models;
using DorreRio.ViewModels.Trade;
using DorreRio.Models.Dtos;
using Xamarin.CommunityToolkit.Helpers;
using Microsoft.AppCenter.Crashes;
using DorreRio.Services;
using System.Linq.Expressions;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using Xamarin.Forms.Maps;
using Command = Xamarin.Forms.Command;
using TaskScheduler = System.Threading.Tasks.TaskScheduler;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels
{
    public class DoctorSelectionViewModel : BaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Bound list of groups; each refresh calls Reset with a freshly grouped collection rather
        /// than editing items in place.
        /// </summary>
        public GroupableObservableCollection<DoctorWithSampleCountDto> DoctorList { get; } = new GroupableObservableCollection<DoctorWithSampleCountDto>();

        public string DoctorModeHeading
        {
            get => doctorModeHeading;
            set => SetProperty(ref doctorModeHeading, value);
        }

        public string EmptyCollectionText
        {
            get => emptyCollectionText;
            set => SetProperty(ref emptyCollectionText, value);
        }

        public bool CanSwitchScheduleOrUnscheduleMode
        {
            get => canSwitchScheduleOrUnscheduleMode;
            set => SetProperty(ref canSwitchScheduleOrUnscheduleMode, value);
        }

        public bool IsFilterByRadiusTextVisible
        {
            get => isFilterByRadiusTextVisible;
            set => SetProperty(ref isFilterByRadiusTextVisible, value);
        }

        public bool IsFilteredByRadius
        {
            get => isFilteredByRadius;
            set => SetProperty(ref isFilteredByRadius, value);
        }

        public bool IsDoctorFilterByRadiusEnabled
        {
            get => isDoctorFilterByRadiusEnabled;
            set => SetProperty(ref isDoctorFilterByRadiusEnabled, value);
        }

        /// <summary>
        /// Android gets one background colour and every other platform another.
        /// </summary>
        public string SliderBGColor => Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android ? "#FFAAAA" : "#00FFFFFF";

        public string ListTitle
        {
            get => listTitle;
            set => SetProperty(ref listTitle, value);
        }

        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        public string Heading
        {
            get => heading;
            set => SetProperty(ref heading, value);
        }

        /// <summary>
        /// A stored value of 0 reads back as 5000, so a configuration without a maximum still gives
        /// the slider a usable upper bound.
        /// </summary>
        public double DoctorMaxRadius
        {
            get => doctorMaxRadius == 0 ? 5000 : doctorMaxRadius;
            set => SetProperty(ref doctorMaxRadius, value);
        }

        public double DoctorRadiusValue
        {
            get => doctorRadiusValue;
            set => SetProperty(ref doctorRadiusValue, value);
        }

        public string RadiusText
        {
            get => radiusText;
            set => SetProperty(ref radiusText, value);
        }

        /// <summary>
        /// Each command is created on first read and cached in its backing field, so bindings
        /// always receive the same instance.
        /// </summary>
        public ICommand DoctorModeSwitchCommand => doctorModeSwitchCommand ?? (doctorModeSwitchCommand = new Xamarin.Forms.Command<bool>(DoctorModeSwitchAction));

        [Obsolete]
        public ICommand FilteredByRadiusChangedCommand => filteredByRadiusChangedCommand ?? (filteredByRadiusChangedCommand = new Command(FilteredByRadiusChangedAction));

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Xamarin.Forms.Command<DoctorWithSampleCountDto>(SelectionChangedAction));

        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Xamarin.Forms.Command<string>(SearchAction));

        [Obsolete]
        public ICommand SliderValueChangedCommand => sliderValueChangedCommand ?? (sliderValueChangedCommand = new Xamarin.Forms.Command<double>(SliderValueChangedAction));

        public ICommand MapClickedCommand => mapClickedCommand ?? (mapClickedCommand = new Xamarin.Forms.Command<DoctorWithSampleCountDto>(MapClickedAction));

        #endregion Public Properties

        #region Fields

        private string doctorModeHeading;
        /// <summary>
        /// Shown while the list loads; InitializeAsync replaces it once loading finishes.
        /// </summary>
        private string emptyCollectionText = "Loading...";
        private bool canSwitchScheduleOrUnscheduleMode;
        private bool isFilterByRadiusTextVisible;
        /// <summary>
        /// Starts true, so SelectionChangedAction sets IsImageMandatory to false until a binding
        /// turns this off.
        /// </summary>
        private bool isFilteredByRadius = true;
        private bool isDoctorFilterByRadiusEnabled;
        private string listTitle;
        private int itemCount;
        private string heading;
        private double doctorMaxRadius;
        private double doctorRadiusValue;
        private ICommand doctorModeSwitchCommand;
        private ICommand filteredByRadiusChangedCommand;
        private ICommand selectionChangedCommand;
        private ICommand searchCommand;
        private ICommand sliderValueChangedCommand;
        private ICommand mapClickedCommand;
        private string radiusText = "All";
        /// <summary>
        /// Location colour bands, kept sorted by Range ascending by the constructor.
        /// </summary>
        private readonly IEnumerable<CallReportLocationConfigurationDto> callReportLocationConfigurations = new List<CallReportLocationConfigurationDto>();
        /// <summary>
        /// Working set that search, slider and ClearFilter read; the Initialize methods replace it
        /// and the radius methods refill it in place.
        /// </summary>
        private List<DoctorWithSampleCountDto> rawDoctors = new List<DoctorWithSampleCountDto>();
        /// <summary>
        /// Snapshot of rawDoctors taken just before the radius filter runs, so the toggle can
        /// rebuild from the full set.
        /// </summary>
        private readonly List<DoctorWithSampleCountDto> unFilteredDoctors = new List<DoctorWithSampleCountDto>();
        private readonly IEnumerable<DoctorWithSampleCountDto> filteredDoctors = new List<DoctorWithSampleCountDto>();
        private Task searchTask;
        private Task filterTask;
        /// <summary>
        /// One source per background job, so a new search or filter can cancel only its own
        /// predecessor.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource, filterCancellationTokenSource;
        /// <summary>
        /// Slider positions snap to multiples of this many metres.
        /// </summary>
        private const int stepValue = 200;
        /// <summary>
        /// Last snapped slider value, used to skip repeated work when the snapped value has not
        /// changed.
        /// </summary>
        private double sliderOldValue = 0;

        private readonly Type _navigatedFrom;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly GeoLocationService _geoLocationService;
        private readonly DoctorServices _doctorService;
        private readonly ISessionService _sessionService;
        private readonly PageNavigationDetails _pageNavigationDetails;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Sets titles from the route and the naming scheme, then derives the radius settings from
        /// the session configuration.
        /// </summary>
        public DoctorSelectionViewModel(
            PageNavigationDetails pageNavigationDetails,
            AppTimeManagementService applicationTimeManagementService,
            GeoLocationService geoLocationService,
            DoctorServices doctorService,
            INavigationService navigationService,
            ISessionService sessionService) : base(navigationService)
        {
            _navigatedFrom = _navigationService.GetNavigatedFrom();
            _timeManagementService = applicationTimeManagementService;
            _geoLocationService = geoLocationService;
            _doctorService = doctorService;
            _sessionService = sessionService;
            _pageNavigationDetails = pageNavigationDetails;

            // The Trade route check is case-insensitive here, while the route switch in
            // InitializeAsync matches exact case.
            if (string.Equals(_pageNavigationDetails.Route, "Trade", StringComparison.OrdinalIgnoreCase))
            {
                Title = "Customer List";
                ListTitle = "Customers";
                heading = $"Select Customer to continue";
            }
            else
            {
                Title = _sessionService.NamingScheme.Doctor + " List";
                ListTitle = _sessionService.NamingScheme.Doctor + "s";
                heading = $"Select {(_sessionService.Configuration.ApplicationType == ApplicationType.Chemist ? "Chemist" : "Doctor")} to continue";
            }

            // With ReportingDoctorRadius 0 the slider is enabled and starts at the maximum (for
            // example 5000), and the radius text stays hidden. With a radius such as 300 the
            // slider is disabled, the text shows, and InitializeAsync applies that fixed radius.
            var config = _sessionService.Configuration;
            DoctorMaxRadius = config.ReportingDoctorMaxRadius;
            DoctorRadiusValue = config.ReportingDoctorRadius == 0 ? DoctorMaxRadius : config.ReportingDoctorRadius;
            IsDoctorFilterByRadiusEnabled = config.ReportingDoctorRadius == 0;
            IsFilterByRadiusTextVisible = !IsDoctorFilterByRadiusEnabled;
            callReportLocationConfigurations = _sessionService.CallReportLocationConfiguration.OrderBy(x => x.Range).ToList();
        }

        #endregion Constructor

        #region Public Methods

        [Obsolete]
        public override async Task InitializeAsync()
        {
            // The search bar is requested through MessagingCenter before any data loads.
            if (ShouldWeAddSearchBar())
            {
                AddSearchBar();
            }

            // Route and schedule setting pick the load mode; for example "Trade" with scheduling
            // off gives TradeUnScheduleByScheduleNo, and any unmatched route loads all doctors.
            var doctorMode = _pageNavigationDetails.Route switch
            {
                "ScheduledReporting" when _sessionService.Configuration.IsScheduleEnabled => DoctorMode.ScheduleByScheduleNo,
                "ScheduledReporting" => DoctorMode.ScheduleByNextVisitDate,
                "UnscheduledReporting" when _sessionService.Configuration.IsScheduleEnabled => DoctorMode.UnscheduleByScheduleNo,
                "UnscheduledReporting" => DoctorMode.UnscheduleByExcludingToday,
                "Trade" when _sessionService.Configuration.IsScheduleEnabled => DoctorMode.TradeScheduleByScheduleNo,
                "Trade" => DoctorMode.TradeUnScheduleByScheduleNo,
                _ => DoctorMode.AllDoctors,
            };

            // Only Trade exposes the scheduled/unscheduled switch; DoctorModeSwitchAction reloads
            // the list when it is toggled.
            if (string.Equals(_pageNavigationDetails.Route, "Trade", StringComparison.OrdinalIgnoreCase))
            {
                CanSwitchScheduleOrUnscheduleMode = true;
            }

            await InitializeDoctors(doctorMode).ConfigureAwait(false);

            // Runs only when a fixed radius is configured, after the list has loaded, because the
            // filter reads rawDoctors.
            if (!IsDoctorFilterByRadiusEnabled)
            {
                await FilterDoctorsByRadiusAsync().ConfigureAwait(false);
            }

            // Set after loading, so the empty-list message changes only once data has been
            // requested.
            EmptyCollectionText = $"No items avaiable";
        }

        #endregion Public Methods

        #region Private Methods

        [Obsolete]
        private async void FilteredByRadiusChangedAction()
        {
            // The toggle only has an effect when a fixed radius is configured, which is when the
            // radius text is visible.
            if (!IsFilterByRadiusTextVisible)
            {
                return;
            }
            // This local hides the field of the same name; the rebuilt list comes from
            // unFilteredDoctors, never from rawDoctors.
            var filteredDoctors = new List<DoctorWithSampleCountDto>();
            if (IsFilteredByRadius)
            {
                var position = await GeoLocationHelper.Instance.GetPositionAsync();
                if (position is null)
                {
                    return;
                }
                // The geo step flags items but returns every item passed in, so the count equals
                // unFilteredDoctors.Count; grouping then places the flagged items separately.
                filteredDoctors = (await GetFilteredByGeoCoordinate(_sessionService.Configuration.ReportingDoctorRadius, new Position(position.Latitude, position.Longitude), unFilteredDoctors)).ToList();
            }
            else
            {
                filteredDoctors.AddRange(unFilteredDoctors);
            }

            // rawDoctors is refilled afterwards so later searches and slider moves work on the
            // same set that is shown.
            ItemCount = filteredDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(filteredDoctors));
            rawDoctors.Clear();
            rawDoctors.AddRange(filteredDoctors);
        }

        private async void SelectionChangedAction(DoctorWithSampleCountDto doctor)
        {
            // A null selection happens when the bound selection is cleared, so there is nothing to
            // open.
            if (doctor is null)
            {
                return;
            }

            // Trade item selection receives a string dictionary instead of NavigationData; the new
            // Guid gives each visit its own identifier.
            if (_pageNavigationDetails.ViewModelNavigateTo.Contains(typeof(TradeItemSelectionViewModel)))
            {
                var data = new Dictionary<string, string>
                {
                    ["DoctorCode"] = doctor.DoctorCode,
                    ["DoctorName"] = doctor.DoctorName,
                    ["FieldForceEmail"] = _pageNavigationDetails.FieldForceEmail,
                    ["Guid"] = Guid.NewGuid().ToString()
                };

                await _navigationService.NavigateToNextViewModelAsync<DoctorSelectionViewModel>(this, _pageNavigationDetails.ViewModelNavigateTo, data);
                return;
            }
            // Carries both the device clock and the app's calculated time. The report type is
            // Unplanned on the unscheduled route; otherwise it follows the doctor's schedule
            // detail type, and anything other than Morning or Evening becomes Unknown.
            var navigationData = new NavigationData
            {
                DoctorCode = doctor.DoctorCode,
                DoctorName = doctor.DoctorName,
                DoctorClickTime = DateTime.Now,
                CalculatedDoctorClickTime = _timeManagementService.GetCalculatedDateTime(),
                MediaType = MediaType.None,
                IsImageMandatory = !IsFilteredByRadius,
                EmailAddress = _pageNavigationDetails.FieldForceEmail,
                LevelCode = _pageNavigationDetails.LevelCode,
                ReportType = _pageNavigationDetails.Route switch
                {
                    "UnscheduledReporting" => DoctorReportType.Unplanned,
                    _ => doctor.ScheduleDetailType switch
                    {
                        ScheduleDetailType.Morning => DoctorReportType.Morning,
                        ScheduleDetailType.Evening => DoctorReportType.Evening,
                        _ => DoctorReportType.Unknown,
                    },
                },
                MorningLatitude = doctor.MorningLatitude,
                MorningLongitude = doctor.MorningLongitude,
                EveningLatitude = doctor.EveningLatitude,
                EveningLongitude = doctor.EveningLongitude,
            };

            // The doctor's NavigateTo value decides the next screen; SampleForm and any unlisted
            // value map to null.
            var navigateTo = doctor.NavigateTo switch
            {
                ExceptionNavigateTo.SampleWithProduct => typeof(ProductViewModel),
                ExceptionNavigateTo.ExceptionWithProduct => typeof(ProductViewModel),
                ExceptionNavigateTo.ChemistException => typeof(ChemistExceptionViewModel),
                ExceptionNavigateTo.FMCGDetail => typeof(FMCGViewModel),
                ExceptionNavigateTo.Exception => typeof(NoteFormViewModel),
                ExceptionNavigateTo.SampleForm => null,
                _ => null,
            };

            // With no target type the tap is ignored and the page stays where it is.
            if (navigateTo is null)
            {
                return;
            }

            await _navigationService.NavigateToAsync(navigateTo, navigationData);
        }

        /// <summary>
        /// Runs the search on a background task and cancels any search still running, so only the
        /// latest keystroke's results are applied. The match is case-insensitive on DoctorName or
        /// CombinedString; for example "ali" matches "Alice".
        /// </summary>
        public void SearchAction(string searchStr)
        {
            try
            {
                if (searchTask.IsRunning())
                {
                    // we cancel the task only if it's not completed and the token has not
                    // already been set to Canceled
                    cancellationTokenSource.Cancel();
                }

                // A fresh source per search, because a cancelled source cannot be reused.
                cancellationTokenSource = new CancellationTokenSource();
                var ct = cancellationTokenSource.Token;

                searchTask = Task.Run(() =>
                {
                    // check if cancellation token was called
                    var subList = rawDoctors.Where(i =>
                    {
                        // Checked per item, so a cancelled search stops part-way through
                        // enumeration with an OperationCanceledException.
                        ct.ThrowIfCancellationRequested();

                        var lowercaseSearchParam = searchStr.ToLower();
                        return i.DoctorName.ToLower().Contains(lowercaseSearchParam) || i.CombinedString.ToLower().Contains(lowercaseSearchParam);
                    });

                    // check if cancellation token was called, if so we cancel here.
                    // If it is called at this exact point we should be able to catch it,
                    // otherwise we are returning search results no matter what is typed
                    ct.ThrowIfCancellationRequested();
                    // The Where query is lazy; Count and the grouping each enumerate it, so the
                    // predicate and its cancellation check run during both.
                    var count = subList.Count();
                    var grouped = GetGroupedDoctors(subList);
                    // Collection and count are published on the UI thread because bound properties
                    // change there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ItemCount = count;
                        DoctorList.Reset(grouped);
                    });

                }, ct)
                .ContinueWith((t, state) =>
                {
                    // Runs only when the search task ran to completion, on the scheduler captured
                    // when SearchAction was called.
                    OnPropertyChanged(nameof(DoctorList));
                }, null, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                // Only exceptions raised while starting the task reach here; failures inside the
                // task stay on the task.
                Crashes.TrackError(ex);
            }
        }

        [Obsolete]
        private async void SliderValueChangedAction(double value)
        {
            // The slider only filters when no fixed radius is configured.
            if (_sessionService.Configuration.ReportingDoctorRadius != 0)
            {
                return;
            }

            // Math.Round uses banker's rounding, so 1130 gives 5.65 and snaps to 1200, and 1300
            // gives 6.5 and also snaps to 1200.
            double step = Math.Round(value / stepValue);
            DoctorRadiusValue = (step * stepValue);
            // Small moves that snap to the same step return early, avoiding repeated location
            // lookups and regrouping.
            if (sliderOldValue == DoctorRadiusValue)
            {
                return;
            }

            sliderOldValue = DoctorRadiusValue;

            // At the maximum the filter is dropped and the whole working set is shown as "All".
            if (DoctorRadiusValue == DoctorMaxRadius)
            {
                RadiusText = "All";
                DoctorList.Reset(GetGroupedDoctors(rawDoctors));
                ItemCount = rawDoctors.Count;
                return;
            }

            // The label updates before the location lookup, so it changes even when no position is
            // obtained.
            RadiusText = _geoLocationService.FormatMeters(DoctorRadiusValue);

            var position = await GeoLocationHelper.Instance.GetPositionAsync();
            if (position is null)
            {
                return;
            }

            // Filtering runs in the background and may be cancelled by the next slider move.
            FilterItemsByRadius(DoctorRadiusValue, new Position(position.Latitude, position.Longitude));
        }

        private async void DoctorModeSwitchAction(bool isUnscheduleMode)
        {
            // Trade switches between its two Trade modes; other routes use the schedule-number
            // modes whatever the schedule setting is.
            if (string.Equals(_pageNavigationDetails.Route, "Trade", StringComparison.OrdinalIgnoreCase))
            {
                await InitializeDoctors(isUnscheduleMode ? DoctorMode.TradeUnScheduleByScheduleNo : DoctorMode.TradeScheduleByScheduleNo).ConfigureAwait(false);
            }
            else
            {
                await InitializeDoctors(isUnscheduleMode ? DoctorMode.UnscheduleByScheduleNo : DoctorMode.ScheduleByScheduleNo).ConfigureAwait(false);
            }
        }

        private void MapClickedAction(DoctorWithSampleCountDto doctorWithSampleCountDto)
        {
            // Only the morning coordinates are used for the map, so a doctor without them opens
            // nothing.
            if (!doctorWithSampleCountDto.MorningLatitude.HasValue || !doctorWithSampleCountDto.MorningLongitude.HasValue)
            {
                return;
            }

            var location = new Position(doctorWithSampleCountDto.MorningLatitude.Value, doctorWithSampleCountDto.MorningLongitude.Value);
            var locationName = doctorWithSampleCountDto.DoctorName ?? "Map";
            var workingArea = doctorWithSampleCountDto.WorkingArea;

            // The navigation task is started without awaiting it, so the method returns at once.
            _navigationService.NavigateToAsync<ViewModels.MapViewViewModel>(location, locationName, workingArea);
        }

        private GroupableObservableCollection<DoctorWithSampleCountDto> GetGroupedDoctors(IEnumerable<DoctorWithSampleCountDto> list)
        {
            // Exact-case comparison: only "ScheduledReporting" groups by schedule type, and every
            // other route groups by first letter.
            return _pageNavigationDetails.Route == "ScheduledReporting" ? GroupDoctorByScheduleType(list) : GroupDoctorByAlphabet(list);
        }

        private GroupableObservableCollection<DoctorWithSampleCountDto> GroupDoctorByScheduleType(IEnumerable<DoctorWithSampleCountDto> collection)
        {
            try
            {
                // Items whose IsWithinRadius is false are grouped by schedule type and ordered by
                // heading text descending, so "Morning" comes before "Evening".
                List<GroupableCollection<DoctorWithSampleCountDto>> list = collection
                .Where((x) => !x.IsWithinRadius)
                .GroupBy(x => x.ScheduleDetailType, (type, subList) => new GroupableCollection<DoctorWithSampleCountDto>(type.ToString(), type.ToString(), subList.OrderBy(x => x.DoctorName)))
                .OrderByDescending(x => x.Heading)
                .ToList();

                // Items flagged within radius form the "Unavailable" group, which is always added
                // last, even when it is empty.
                IEnumerable<DoctorWithSampleCountDto> list1 = collection.Where((x) => x.IsWithinRadius);
                list.Add(new GroupableCollection<DoctorWithSampleCountDto>("Unavailable", "Unavailable", list1));

                return new GroupableObservableCollection<DoctorWithSampleCountDto>(list);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            
            return new GroupableObservableCollection<DoctorWithSampleCountDto>();
        }

        private GroupableObservableCollection<DoctorWithSampleCountDto> GroupDoctorByAlphabet(IEnumerable<DoctorWithSampleCountDto> list)
        {
            try
            {
                // Groups by the uppercased first letter of DoctorName, A to Z; an empty or null
                // name throws, which is caught and yields an empty collection.
                return new GroupableObservableCollection<DoctorWithSampleCountDto>(list
                    .GroupBy(x => x.DoctorName.Substring(0, 1).ToUpper(), ((alphabet, subList) => new GroupableCollection<DoctorWithSampleCountDto>(alphabet, alphabet, subList.OrderBy(x => x.DoctorName).ToList())))
                .OrderBy(x => x.Heading)
                .ToList());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return new GroupableObservableCollection<DoctorWithSampleCountDto>();
        }

        private Task<IEnumerable<DoctorWithSampleCountDto>> GetFilteredByGeoCoordinate(double radius, Position position, IEnumerable<DoctorWithSampleCountDto> collection, CancellationToken? ct = null)
        {
            // Sets IsWithinRadius on each item in place and returns the same collection, so
            // callers receive every input item, not a subset.
            collection.ForEach((x) =>
            {
                ct?.ThrowIfCancellationRequested();

                // Missing coordinates become 0 here, but such items return before the comparison
                // below and keep their previous flag.
                var morningPosition = new Position(x.MorningLatitude ?? 0, x.MorningLongitude ?? 0);
                var eveningPosition = new Position(x.EveningLatitude ?? 0, x.EveningLongitude ?? 0);

                if (x.MorningLatitude is null || x.MorningLongitude is null || x.EveningLatitude is null || x.EveningLongitude is null)
                {
                    return;
                }

                // An item counts as within radius when either its morning or evening point is
                // closer than radius metres; for example 150 m and 900 m with radius 200 gives
                // true.
                x.IsWithinRadius = _geoLocationService.GetDifferenceInPositions(morningPosition, position, GeoLocationUnit.Meter) < radius ||
                _geoLocationService.GetDifferenceInPositions(eveningPosition, position, GeoLocationUnit.Meter) < radius;
            });

            // Wrapped in a completed task so callers can await it; all the work has already run
            // synchronously.
            return Task.FromResult(collection);
        }

        private void FilterItemsByRadius(double radius, Position position)
        {
            try
            {
                // Cancels the previous filter only while it is still running, so each slider step
                // replaces the one before it.
                if (filterTask is not null && filterTask.IsRunning())
                {
                    // we cancel the task only if it's not completed and the token has not
                    // already been set to Canceled
                    filterCancellationTokenSource.Cancel();
                }

                filterCancellationTokenSource = new CancellationTokenSource();
                var ct = filterCancellationTokenSource.Token;

                filterTask = Task.Run(async () =>
                {
                    // Reads rawDoctors directly, so the flags are written onto the shared working
                    // items.
                    var subList = await GetFilteredByGeoCoordinate(radius, position, rawDoctors, ct);

                    var grouped = GetGroupedDoctors(subList);
                    var count = subList.Count();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DoctorList.Reset(grouped);
                        ItemCount = count;
                    });
                }, ct)
                .ContinueWith(t =>
                {
                    // Skips the extra notification when the filter faulted or was cancelled,
                    // leaving the last published list in place.
                    if (!t.IsCompleted || t.IsFaulted || t.IsCanceled)
                    {
                        return;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(DoctorList));
                    });
                },
                TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Restores the display to the whole working set with no search text applied.
        /// </summary>
        public void ClearFilter()
        {
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));
        }

        private bool ShouldWeAddSearchBar()
        {
            string[] _androidVersionStrings = new string[] { "5.0", "5.1", "5.1.0", "5.1.1" };

            // Android devices reporting one of these version strings get no search bar; all other
            // platforms and versions do.
            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android && _androidVersionStrings.Contains(Xamarin.Essentials.DeviceInfo.VersionString))
            {
                return false;
            }

            return true;
        }

        private void AddSearchBar()
        {
            // Subscribers to the "AddSearchBar" message with this view model as sender handle the
            // request.
            MessagingCenter.Send(this, "AddSearchBar");
        }

        private async Task InitializeScheduleDoctorsByScheduleNo(DoctorMode doctorMode)
        {
            // The schedule number is derived from the app's calculated time rather than the device
            // clock, and the same calculated date is passed to the query.
            var calculatedDate = _timeManagementService.GetCalculatedDateTime();
            var scheduleNo = new ScheduleNoToDateTimeConverter().GetScheduleNo(calculatedDate);
            IEnumerable<DoctorWithSampleCountDto> doctors = await _doctorService.GetDoctorsByScheduleNoAsync(scheduleNo, calculatedDate, _pageNavigationDetails, doctorMode).ConfigureAwait(false);
            rawDoctors = doctors.ToList();
            // Colours each entry by distance before it is grouped, so the list shows map colours
            // on first display.
            rawDoctors = await DoctorMappStyle(rawDoctors);
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));

            if (string.Equals(_pageNavigationDetails.Route, "Trade", StringComparison.OrdinalIgnoreCase))
            {
                DoctorModeHeading = "Schedule Customer";
            }
            else
            {
                DoctorModeHeading = $"Schedule {_sessionService.NamingScheme.Doctor}";
            }
        }

        private async Task InitializeScheduleDoctorsByNextVisitDate()
        {
            // Loads today's doctors by next visit date for the field-force email, without using a
            // schedule number.
            IEnumerable<DoctorWithSampleCountDto> doctors = await _doctorService.GetTodayDoctorsByNextVisitDateAsync(_pageNavigationDetails.FieldForceEmail).ConfigureAwait(false);
            rawDoctors = doctors.ToList();
            rawDoctors = await DoctorMappStyle(rawDoctors);
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));
            DoctorModeHeading = $"Schedule {_sessionService.NamingScheme.Doctor}";
        }

        private async Task InitializeUnscheduleDoctorsByScheduleNo(DoctorMode doctorMode)
        {
            // Queries every doctor outside the current schedule number; the mode tells the service
            // whether this is the Trade or the reporting list.
            var scheduleNo = new ScheduleNoToDateTimeConverter().GetScheduleNo(_timeManagementService.GetCalculatedDateTime());
            IEnumerable<DoctorWithSampleCountDto> doctors = await _doctorService.GetDoctorsExceptScheduleNoAsync(scheduleNo, _pageNavigationDetails, doctorMode).ConfigureAwait(false);
            rawDoctors = doctors.ToList();
            rawDoctors = await DoctorMappStyle(rawDoctors);
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));

            if (string.Equals(_pageNavigationDetails.Route, "Trade", StringComparison.OrdinalIgnoreCase))
            {
                DoctorModeHeading = "UnSchedule Customer";
            }
            else
            {
                DoctorModeHeading = $"Unschedule {_sessionService.NamingScheme.Doctor}";
            }
        }

        private async Task InitializeUnscheduleDoctorsByExcludingToday()
        {
            // Loads doctors not due today; used when scheduling is disabled on the unscheduled
            // route.
            IEnumerable<DoctorWithSampleCountDto> doctors = await _doctorService.GetNonTodayDoctorsAsync(_pageNavigationDetails).ConfigureAwait(false);
            rawDoctors = doctors.ToList();
            rawDoctors = await DoctorMappStyle(rawDoctors);
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));
            DoctorModeHeading = $"Unschedule {_sessionService.NamingScheme.Doctor}";
        }

        [Obsolete]
        private async Task FilterDoctorsByRadiusAsync()
        {
            // Without location access an alert is shown on the UI thread and the list stays
            // unfiltered.
            if (!await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage.DisplayAlert("Error", "Location service is required", "ok");
                });

                return;
            }

            var position = await GeoLocationHelper.Instance.GetPositionAsync();
            if (position is null)
            {
                return;
            }

            // ToList copies the result before rawDoctors is cleared; without it the returned
            // sequence would be rawDoctors itself and clearing would empty it.
            IEnumerable<DoctorWithSampleCountDto> filteredByRadius = (await GetFilteredByGeoCoordinate(_sessionService.Configuration.ReportingDoctorRadius, new Position(position.Latitude, position.Longitude), rawDoctors)).ToList();
            // The full set is kept for FilteredByRadiusChangedAction before rawDoctors is
            // refilled.
            unFilteredDoctors.Clear();
            unFilteredDoctors.AddRange(rawDoctors);
            rawDoctors.Clear();
            rawDoctors.AddRange(filteredByRadius);

            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));
            DoctorModeHeading = _sessionService.NamingScheme.Doctor + " Filtered by Radius";
        }

        private async Task InitializeAllDoctors()
        {
            // A null result leaves the previous list and headings untouched; this path does not
            // apply map colours.
            IEnumerable<DoctorWithSampleCountDto> allDoctors = await _doctorService.GetAllDoctorAsync(_pageNavigationDetails.FieldForceEmail);
            if (allDoctors is null)
            {
                return;
            }

            rawDoctors = allDoctors.ToList();
            ItemCount = rawDoctors.Count;
            DoctorList.Reset(GetGroupedDoctors(rawDoctors));
            DoctorModeHeading = "All " + _sessionService.NamingScheme.Doctor;
        }

        /// <summary>
        /// Routes each mode to its loader; any mode not listed, including AllDoctors, loads every
        /// doctor.
        /// </summary>
        private async Task InitializeDoctors(DoctorMode doctorMode)
        {
            if (doctorMode == DoctorMode.ScheduleByScheduleNo)
            {
                await InitializeScheduleDoctorsByScheduleNo(doctorMode).ConfigureAwait(false);
            }
            else if (doctorMode == DoctorMode.TradeScheduleByScheduleNo)
            {
                await InitializeScheduleDoctorsByScheduleNo(doctorMode).ConfigureAwait(false);
            }
            else if (doctorMode == DoctorMode.TradeUnScheduleByScheduleNo)
            {
                await InitializeUnscheduleDoctorsByScheduleNo(doctorMode).ConfigureAwait(false);
            }
            else if (doctorMode == DoctorMode.ScheduleByNextVisitDate)
            {
                await InitializeScheduleDoctorsByNextVisitDate().ConfigureAwait(false);
            }
            else if (doctorMode == DoctorMode.UnscheduleByScheduleNo)
            {
                await InitializeUnscheduleDoctorsByScheduleNo(doctorMode).ConfigureAwait(false);
            }
            else if (doctorMode == DoctorMode.UnscheduleByExcludingToday)
            {
                await InitializeUnscheduleDoctorsByExcludingToday().ConfigureAwait(false);
            }
            else
            {
                await InitializeAllDoctors().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sets MapColor on each doctor from its distance to the device and returns the same list;
        /// when no position is available the colours are left unchanged.
        /// </summary>
        private async Task<List<DoctorWithSampleCountDto>> DoctorMappStyle(List<DoctorWithSampleCountDto> doctorWithSampleCountDto)
        {
            var currentPos = await GeoLocationHelper.Instance.GetPositionAsync();
            if (currentPos != null)
            {
                doctorWithSampleCountDto.ForEach(async (x) =>
                {
                    var currentPosition = new Position(currentPos.Latitude, currentPos.Longitude);
                    // Each distance is double.MaxValue when that pair of coordinates is missing,
                    // so Math.Min picks whichever point is present.
                    var nearestDoctilDistance = GetDifferenceInPosition(x.MorningLatitude, x.MorningLongitude, currentPosition);
                    var nearestDoctelDistance = GetDifferenceInPosition(x.EveningLatitude, x.EveningLongitude, currentPosition);
                    var nearestDistance = Math.Min(nearestDoctilDistance, nearestDoctelDistance);

                    // Both coordinate pairs missing leaves MaxValue, and such entries are coloured
                    // black.
                    if (nearestDistance == double.MaxValue)
                    {
                        x.MapColor = Color.Black;
                        return;
                    }

                    // Takes the first band whose Range exceeds the distance; with ranges 100 and
                    // 500, 320 m picks the 500 band and 700 m matches none, so the fixed fallback
                    // colour is used.
                    var color = Color.FromHex(callReportLocationConfigurations.OrderBy(a => a.Range).FirstOrDefault(config => config.Range > nearestDistance)?.Color ?? "#f44336");
                    x.MapColor = color;

                    return;
                });
            }

            return doctorWithSampleCountDto;
        }

        private double GetDifferenceInPosition(double? latitude, double? longitude, Position currentPosition)
        {
            // double.MaxValue marks a missing coordinate so the caller can compare distances
            // without null checks.
            if (latitude is null || longitude is null)
            {
                return double.MaxValue;
            }

            return _geoLocationService.GetDifferenceInPositions((double)latitude, (double)longitude, currentPosition, GeoLocationUnit.Meter);
        }
        #endregion
    }
}
