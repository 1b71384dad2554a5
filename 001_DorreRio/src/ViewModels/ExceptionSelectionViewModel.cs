/*
 * Loads the list of doctors with sample counts used for exception reporting, narrows it by
 * distance from the device or by search text, and navigates to a page chosen by the tapped item's
 * NavigateTo value. InitializeAsync fetches the list, applies the configured fixed radius when one
 * is set, and keeps two copies: radiusFilteredCollection is the base for slider filtering, and
 * unFilteredCollection is the full loaded list. Slider moves snap to 200-metre steps and are
 * filtered on a background task, and search filters one of the two copies in the same way. Each
 * background job cancels a still-running earlier job and posts its result to the main thread,
 * where the token is checked again before ExceptionCollection and ItemCount are replaced.
 * InitializeAsync has to run first so that both copies and currentPosition are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Autofac;
using DorreRio.Bootstrap;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using DorreRio.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Application = Xamarin.Forms.Application;
using DorreRio.Contracts.General;
using XamarinDeviceInfo = Xamarin.Essentials.DeviceInfo;
using DevicePlatform = Xamarin.Essentials.DevicePlatform;

namespace DorreRio.ViewModels
{
    public class ExceptionSelectionViewModel : BaseViewModel
    {
        #region "Properties"

        private bool isFilterByRadiusTextVisible;
        private bool isDoctorFilterByRadiusEnabled;
        private double doctorMaxRadius;
        private double doctorRadiusValue;
        private int itemCount;

        private ICommand filteredByRadiusChangedCommand;
        private ICommand selectionChangedCommand;
        private ICommand sliderValueChangedCommand;
        private ICommand searchCommand;

        /// <summary>
        /// These hold the latest background filter and search jobs. A new job cancels the previous
        /// one through its token source only while that job is still running.
        /// </summary>
        private Task filterTask;
        private Task searchTask;
        private CancellationTokenSource searchCancellationTokenSource;
        private CancellationTokenSource filterCancellationTokenSource;
        /// <summary>
        /// The device position is captured during InitializeAsync and is the centre for every
        /// slider-driven distance check.
        /// </summary>
        private Position currentPosition;
        /// <summary>
        /// This is the slider step in metres, and raw slider values are rounded to a multiple of
        /// it.
        /// </summary>
        private const int stepValue = 200;
        /// <summary>
        /// Holds the last snapped slider value, so repeated events within the same 200-metre step
        /// don't run the filter again.
        /// </summary>
        private double? sliderOldValue;

        private readonly PageNavigationDetails _pageNavDetails;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly GeoLocationService _geoLocationService;
        private readonly ISessionService _sessionService;

        public string SliderBGColor => XamarinDeviceInfo.Platform == DevicePlatform.Android ?
                                                           "#FFAAAA" : "#00FFFFFF";
        public bool IsFilterByRadiusTextVisible
        {
            get => isFilterByRadiusTextVisible;
            set => SetProperty(ref isFilterByRadiusTextVisible, value);
        }

        /// <summary>
        /// Defaults to true, so SearchAction searches radiusFilteredCollection and
        /// SelectionChangedAction marks images as not mandatory unless a binding sets this to
        /// false.
        /// </summary>
        private bool isFilteredByRadius = true; 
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

        public double DoctorMaxRadius
        {
            // A configured maximum of 0 falls back to 5000, so the slider always has a non-zero
            // range.
            get => doctorMaxRadius == 0 ? 5000 : doctorMaxRadius;
            set => SetProperty(ref doctorMaxRadius, value);
        }

        public double DoctorRadiusValue
        {
            get => doctorRadiusValue;
            set => SetProperty(ref doctorRadiusValue, value);
        }

        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        private string radiusText = "All";
        public string RadiusText
        {
            get => radiusText;
            set => SetProperty(ref radiusText, value);
        }

        [Obsolete]
        public ICommand FilteredByRadiusChangedCommand => filteredByRadiusChangedCommand ??= new Command(FilteredByRadiusChangedAction);

        public ICommand SelectionChangedCommand => selectionChangedCommand ??= new Command<DoctorWithSampleCountDto>(SelectionChangedAction);

        public ICommand SliderValueChangedCommand => sliderValueChangedCommand ??= new Command<double>(SliderValueChangedAction);

        public ICommand SearchCommand => searchCommand ??= new Command<string>(SearchAction);

        public ObservableCollectionFast<DoctorWithSampleCountDto> ExceptionCollection { get; private set; } = new ObservableCollectionFast<DoctorWithSampleCountDto>();

        #endregion

        /// <summary>
        /// Holds the items left after InitializeAsync's radius step. The slider always filters from
        /// this list, not from what is shown, so widening the radius can bring items back.
        /// </summary>
        private readonly ICollection<DoctorWithSampleCountDto> radiusFilteredCollection = new List<DoctorWithSampleCountDto>();
        /// <summary>
        /// Holds every item loaded by InitializeAsync, whatever its distance.
        /// </summary>
        private readonly ICollection<DoctorWithSampleCountDto> unFilteredCollection = new List<DoctorWithSampleCountDto>();

        public ExceptionSelectionViewModel(
            PageNavigationDetails pageNavDetails,
            AppTimeManagementService timeManagementService,
            GeoLocationService geoLocationService,
            ISessionService sessionService,
            INavigationService navigationService) : base(navigationService)
        {
            _timeManagementService = timeManagementService;
            _pageNavDetails = pageNavDetails;
            _geoLocationService = geoLocationService;
            _sessionService = sessionService;

            Title = _sessionService.NamingScheme.ExceptionReporting;

            var configuration = _sessionService.Configuration;

            DoctorMaxRadius = configuration.ReportingDoctorMaxRadius;

            // A configured radius of 0 means the user picks the radius with the slider, which
            // starts at the maximum; any other value is a fixed radius. Example:
            // ReportingDoctorRadius 0 and ReportingDoctorMaxRadius 3000 give DoctorRadiusValue
            // 3000, IsDoctorFilterByRadiusEnabled true and the radius text hidden.
            DoctorRadiusValue = configuration.ReportingDoctorRadius == 0 ? DoctorMaxRadius : configuration.ReportingDoctorRadius;

            IsDoctorFilterByRadiusEnabled = configuration.ReportingDoctorRadius == 0 ? true : false;

            IsFilterByRadiusTextVisible = !IsDoctorFilterByRadiusEnabled;
        }

        [Obsolete]
        public override async Task InitializeAsync()
        {
            if (ShouldWeAddSearchBar())
            {
                AddSearchBar();
            }

            // With a fixed radius the list can't be built without a position, so the method shows
            // an alert and returns, leaving ExceptionCollection empty.
            if (!IsDoctorFilterByRadiusEnabled)
            {
                if (!await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed().ConfigureAwait(true))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage.DisplayAlert("Error", "Location service is required", "ok");
                    });
                    return;
                }
            }

            // The position is needed for the fixed-radius filter below, and for later slider
            // filtering when geolocation is configured on.
            if (_sessionService.Configuration.IsGeoLocationEnabled || !IsDoctorFilterByRadiusEnabled)
                await InitializeCurrentLocation().ConfigureAwait(true);

            var collection = await GetExceptionCollection().ConfigureAwait(true);
            if (!IsDoctorFilterByRadiusEnabled)
            {
                // DoctorRadiusValue equals the configured fixed radius here, because the
                // constructor set it that way.
                var filteredCollection = GetFilteredByGeoCoordinate(DoctorRadiusValue, currentPosition, collection);
                await InitializeExceptionCollection(filteredCollection).ConfigureAwait(true);
            }
            else
            {
                await InitializeExceptionCollection(collection).ConfigureAwait(true);
            }

            // This is filled after the display list, so FilteredByRadiusChangedAction and
            // SearchAction can fall back to the whole loaded set.
            collection.ForEach(i => unFilteredCollection.Add(i));
        }

        [Obsolete]
        private async void FilteredByRadiusChangedAction()
        {
            // Acts only when a fixed radius is configured and InitializeAsync has loaded items;
            // otherwise the toggle leaves the list unchanged.
            if (!IsFilterByRadiusTextVisible)
            {
                return;
            }

            if (!unFilteredCollection.Any())
            {
                return;
            }

            var filteredList = new List<DoctorWithSampleCountDto>();
            if (IsFilteredByRadius)
            {
                // Reads a fresh position instead of currentPosition and filters the full list by
                // the configured radius. radiusFilteredCollection isn't updated here.
                var position = await GeoLocationHelper.Instance.GetPositionAsync();
                filteredList = GetFilteredByGeoCoordinate(_sessionService.Configuration.ReportingDoctorRadius,
                    new Position(position.Latitude, position.Longitude), unFilteredCollection)
                    .ToList();
            }
            else
            {
                filteredList.AddRange(unFilteredCollection);
            }

            ItemCount = filteredList.Count;
            ExceptionCollection.Reset(filteredList);
        }

        private void SelectionChangedAction(DoctorWithSampleCountDto exception)
        {
            if (exception is null)
            {
                return;
            }

            // Records both the device clock and the time from AppTimeManagementService. An image
            // is required only when the radius filter is switched off.
            var nave = new NavigationData
            {
                DoctorCode = exception.DoctorCode,
                DoctorName = exception.DoctorName,
                DoctorClickTime = DateTime.Now,
                CalculatedDoctorClickTime = _timeManagementService.GetCalculatedDateTime(),
                IsImageMandatory = IsFilteredByRadius ? false : true
            };

            // Several NavigateTo values share ProductViewModel. SampleForm and any unmapped value
            // give null, and the method then returns without navigating.
            Type viewModelTypeToNavigate = exception.NavigateTo switch
            {
                ExceptionNavigateTo.SampleWithProduct => typeof(ProductViewModel),
                ExceptionNavigateTo.ExceptionWithProduct => typeof(ProductViewModel),
                ExceptionNavigateTo.ChemistException => typeof(ChemistExceptionViewModel),
                ExceptionNavigateTo.FMCGDetail => typeof(FMCGViewModel),
                ExceptionNavigateTo.Exception => typeof(NoteFormViewModel),
                ExceptionNavigateTo.SampleForm => null,
                _ => null
            };

            try
            {
                if (viewModelTypeToNavigate is null)
                {
                    return;
                }

                _navigationService.NavigateToAsync(viewModelTypeToNavigate, nave);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void SliderValueChangedAction(double value)
        {
            // The slider filters only when no fixed radius is configured, that is when
            // ReportingDoctorRadius is 0.
            if (_sessionService.Configuration.ReportingDoctorRadius != 0)
            {
                return;
            }

            // Math.Round uses banker's rounding by default, so halves go to the even step.
            // Example: 1130 / 200 = 5.65 rounds to 6, giving 1200, while 500 / 200 = 2.5 rounds to
            // 2, giving 400.
            double roundedValue = Math.Round(value / stepValue);

            DoctorRadiusValue = roundedValue * stepValue;

            // On the first call the snapped value is only recorded, and the equality check below
            // returns, so filtering starts with the next change of step.
            if (sliderOldValue is null)
                sliderOldValue = DoctorRadiusValue;

            if (sliderOldValue == DoctorRadiusValue)
            {
                return;
            }

            sliderOldValue = DoctorRadiusValue;

            // At the maximum the distance check is skipped, and the whole base list is shown with
            // the text "All".
            if (DoctorRadiusValue == DoctorMaxRadius)
            {
                RadiusText = "All";
                ExceptionCollection.Reset(radiusFilteredCollection);
                ItemCount = radiusFilteredCollection.Count;
                return;
            }

            RadiusText = _geoLocationService.FormatMeters(DoctorRadiusValue);

            FilterItemsByRadius(DoctorRadiusValue, currentPosition);
        }

        private void SearchAction(string searchText)
        {
            try
            {
                if (searchTask != null && searchTask.IsRunning())
                {
                    searchCancellationTokenSource.Cancel();
                }

                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;
                searchTask = Task.Run(() =>
                {
                    // The source list is chosen once per search, so the result always comes from
                    // the radius-filtered list or from the whole list, never from what is on
                    // screen.
                    var source = IsFilteredByRadius
                        ? radiusFilteredCollection
                        : unFilteredCollection;

                    // Empty or null text restores the whole chosen source list.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (ct.IsCancellationRequested) return;
                            ExceptionCollection.Reset(source);
                            ItemCount = source.Count;
                        });
                        return;
                    }

                    // This is lazy, so the cancellation check runs when it is copied to a list
                    // below.
                    var searchCollection = source.Where(i =>
                    {
                        ct.ThrowIfCancellationRequested();
                        return i.DoctorName.ToLower().Contains(searchText.ToLower()) || i.CombinedString.ToLower().Contains(searchText.ToLower());
                    });
                    ct.ThrowIfCancellationRequested();
                    var results = searchCollection.ToList();
                    // A newer search may have started after this list was built, so the callback
                    // checks the token again and drops a stale result.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (ct.IsCancellationRequested) return;
                        ExceptionCollection.Reset(results);
                        ItemCount = results.Count;
                    });
                }, ct).ContinueWith((t, a) =>
                {
                    // Runs only when the task completed without cancellation or fault. It runs on
                    // the synchronization context captured when the command fired.
                    OnPropertyChanged(nameof(ExceptionCollection));
                }, null, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                // Errors raised while starting the job are reported to App Center and not
                // rethrown. This includes FromCurrentSynchronizationContext failing on a thread
                // without a synchronization context. Exceptions inside the job end up in the task
                // instead.
                Crashes.TrackError(ex);
            }
        }

        private async Task<IEnumerable<DoctorWithSampleCountDto>> GetExceptionCollection()
        {
            // DoctorServices is resolved from the container on each call instead of being
            // injected.
            var context = AppContainer.Resolve<DoctorServices>();

            return await context.GetAllExceptionsAsync(IsDoctorFilterByRadiusEnabled).ConfigureAwait(true);
        }

        /// <summary>
        /// Works synchronously and returns a completed task. It also replaces
        /// radiusFilteredCollection, so later slider filtering starts from this list.
        /// </summary>
        private Task InitializeExceptionCollection(IEnumerable<DoctorWithSampleCountDto> collection)
        {
            ExceptionCollection.Reset(collection);
            ItemCount = collection.Count();

            ResetRadiusFilteredCollection(collection);

            return Task.CompletedTask;
        }

        [Obsolete]
        private async Task InitializeCurrentLocation()
        {
            var pos = await GeoLocationHelper.Instance.GetPositionAsync();

            // Nothing refreshes this value later, so slider filtering keeps measuring from the
            // position taken at initialization.
            currentPosition = new Position(pos.Latitude, pos.Longitude);
        }

        private void FilterItemsByRadius(double radius, Position position)
        {
            try
            {
                if (filterTask != null && filterTask.IsRunning())
                {
                    filterCancellationTokenSource.Cancel();
                }

                filterCancellationTokenSource = new CancellationTokenSource();
                var ct = filterCancellationTokenSource.Token;
                filterTask = Task.Run(() =>
                {
                    // Filtering runs off the UI thread. A newer slider move can abort it partway
                    // through through the token, which throws and ends this task as cancelled.
                    var filteredCollection = GetFilteredByGeoCoordinate(radius, position, radiusFilteredCollection, ct);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (ct.IsCancellationRequested) return;
                        ExceptionCollection.Reset(filteredCollection);
                        ItemCount = filteredCollection.Count();
                    });

                    return Task.CompletedTask;
                }, ct).ContinueWith((t) =>
                {
                    // The continuation is registered without options, so it also runs after
                    // cancellation or failure. This check limits the property notification to
                    // successful runs.
                    if (!t.IsCompleted || t.IsFaulted || t.IsCanceled)
                        return;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(ExceptionCollection));
                    });
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private IEnumerable<DoctorWithSampleCountDto> GetFilteredByGeoCoordinate(double radius, Position position,
            IEnumerable<DoctorWithSampleCountDto> collection, CancellationToken? ct = null)
        {
            // The result is materialised with ToList, so the token is checked for each item during
            // this call, not later when the result is enumerated.
            return collection.Where(x =>
                {
                    ct?.ThrowIfCancellationRequested();
                    var (morningPosition, eveningPosition) = (new Position(), new Position());
                    // Items with these two doctor codes are dropped when, respectively, their
                    // morning or evening coordinate pair is incomplete.
                    if (x.DoctorCode == "00013")
                    {
                        if (!x.MorningLatitude.HasValue || !x.MorningLongitude.HasValue)
                        {
                            return false;
                        }
                    }
                    if (x.DoctorCode == "00014")
                    {
                        if (!x.EveningLatitude.HasValue || !x.EveningLongitude.HasValue)
                        {
                            return false;
                        }
                    }
                    // Items with no complete coordinate pair at all are kept whatever the radius.
                    if (!x.MorningLatitude.HasValue || !x.MorningLongitude.HasValue)
                    {
                        if (!x.EveningLatitude.HasValue || !x.EveningLongitude.HasValue)
                        {
                            return true;
                        }
                    }

                    if (x.MorningLatitude.HasValue && x.MorningLongitude.HasValue)
                        morningPosition = new Position(Convert.ToDouble(x.MorningLatitude.Value), Convert.ToDouble(x.MorningLongitude.Value));
                    if (x.EveningLatitude.HasValue && x.EveningLongitude.HasValue)
                        eveningPosition = new Position(Convert.ToDouble(x.EveningLatitude.Value), Convert.ToDouble(x.EveningLongitude.Value));

                    // An item passes when either location is strictly closer than radius in
                    // metres. A missing pair stays a default Position and is still measured.
                    // Example: with radius 1000, morning 800 m away and evening 3000 m away, the
                    // item is kept.
                    return _geoLocationService.GetDifferenceInPositions(morningPosition, position, GeoLocationUnit.Meter) < radius ||
                           _geoLocationService.GetDifferenceInPositions(eveningPosition, position, GeoLocationUnit.Meter) < radius;
                }).ToList();
        }

        private void ResetRadiusFilteredCollection(IEnumerable<DoctorWithSampleCountDto> newCollection)
        {
            // Clears first, so repeated calls replace the base list instead of appending to it.
            radiusFilteredCollection.Clear();
            newCollection.ForEach(c => radiusFilteredCollection.Add(c));
        }

        private bool ShouldWeAddSearchBar()
        {
            // Only exact string matches are excluded, so an Android VersionString such as "5.1.2"
            // still gets the search bar.
            var unsupportedVersions = new[] { "5.0", "5.1", "5.1.0", "5.1.1" };
            if (XamarinDeviceInfo.Platform == DevicePlatform.Android &&
                unsupportedVersions.Contains(XamarinDeviceInfo.VersionString))
            {
                return false;
            }

            return true;
        }

        private void AddSearchBar()
        {
            // Sends the "AddSearchBar" message with this view model as the sender. Only
            // subscribers registered for this sender type and key receive it.
            MessagingCenter.Send(this, "AddSearchBar");
        }
    }
}
