/*
 * Lists the doctors planned for a field-force member around a selected date, grouped by the
 * schedule service, with a text search over the loaded list. InitializeAsync may ask the view for
 * a search bar, then loads the doctors once into unFilteredCollection, which is the source for
 * every later refresh. A search either shows the full list again or filters that source. The
 * filtered rows are grouped by the service and swapped into AnalyticDoctorPlannedCollection on the
 * main thread. Each search cancels the previous one through a shared token source. Picking a
 * doctor with a planned count above zero opens that doctor's planned days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticDoctorPlannedViewModel : BaseViewModel, IDisposable
    {
        private string doctorHeading;
        private int itemCount;
        private ICommand searchCommand;
        private ICommand selectionChangedCommand;

        private Task searchTask;
        private CancellationTokenSource searchCancellationTokenSource;
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly ISessionService _sessionService;
        private readonly IScheduleService _scheduleService;

        /// <summary>
        /// This list is filled once at start-up and only read afterwards. Searches filter it but
        /// never change it, and an empty query regroups all of it.
        /// </summary>
        private readonly List<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult> unFilteredCollection =
            new List<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult>();

        public GroupableObservableCollection<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult> AnalyticDoctorPlannedCollection { get; } =
            new GroupableObservableCollection<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult>();

        public string DoctorHeading
        {
            get => doctorHeading;
            set => SetProperty(ref doctorHeading, value);
        }

        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        /// <summary>
        /// The command passes the search bar text as its parameter. A null or empty string counts
        /// as a cleared search.
        /// </summary>
        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Command<string>(SearchAction));

        public ICommand SelectionChangedCommand =>
            selectionChangedCommand ?? (selectionChangedCommand = new Command<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult>(SelectionChangedAction));

        public AnalyticDoctorPlannedViewModel(
            PageNavigationDetails pageNavigationDetails,
            INavigationService navigationService,
            ISessionService sessionService,
            IScheduleService scheduleService
        ) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _sessionService = sessionService;
            _scheduleService = scheduleService;

            DoctorHeading = _sessionService.NamingScheme.Doctor ?? "";
            Title = _sessionService.NamingScheme.AnalyticPlannedDoctor;
        }

        public override async Task InitializeAsync()
        {
            // The view is told to add the search bar before data loads, so the bar is there while
            // the list is still empty.
            if (ShouldWeAddSearchBar())
                AddSearchBar();

            var analyticDoctors = await GetAnalyticDoctorCollection().ConfigureAwait(true);
            // AddRange appends to whatever the list already holds.
            unFilteredCollection.AddRange(analyticDoctors);

            await RefreshAnalyticCollectionAsync().ConfigureAwait(false);
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // If the previous search is still running, its token is cancelled, so the
                // cancellation checks inside that task stop it before it can overwrite newer
                // results.
                if (searchTask != null && searchTask.IsRunning())
                    searchCancellationTokenSource.Cancel();

                // A fresh token source is made for each search, and this one is the source that
                // Dispose later releases.
                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;

                searchTask = Task.Run(async () =>
                {
                    if (string.IsNullOrEmpty(searchText))
                    {
                        ct.ThrowIfCancellationRequested();
                        // An empty query shows the full list again. Its errors stay inside the
                        // search task and are not caught here.
                        await RefreshAnalyticCollectionAsync().ConfigureAwait(false);
                    }
                    else
                    {
                        // Where is deferred, so this predicate and its cancellation check run only
                        // when the schedule service enumerates the filtered rows while grouping
                        // them.
                        var filtered = unFilteredCollection.Where(i =>
                        {
                            ct.ThrowIfCancellationRequested();
                            // The match is a case-insensitive substring test on any of five
                            // fields, and a null field counts as no match. For example, "card"
                            // matches a specialty of "Cardiology", and "DR1" matches any code that
                            // contains it.
                            return (i.DoctorName?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                                || (i.DoctorCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                                || (i.Class?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                                || (i.Specialty?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                                || (i.WorkingArea?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false);
                        });
                        ct.ThrowIfCancellationRequested();
                        // This runs on a thread-pool thread, which is why
                        // RefreshAnalyticCollectionAsync moves the collection update onto the main
                        // thread.
                        await RefreshAnalyticCollectionAsync(filtered).ConfigureAwait(false);
                    }
                }, ct);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private void SelectionChangedAction(Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult doctor)
        {
            if (doctor == null)
                return;

            // The selection is cleared before the count check, so a row with zero planned doctors
            // is still deselected even though nothing opens.
            MessagingCenter.Send(this, "CollectionViewClearSelection");

            if (doctor.PlannedDoctorCount == 0)
                return;

            // The doctor code and the same navigation details are passed on, and the next view
            // model builds its date query from them.
            _navigationService.NavigateToAsync<AnalyticDoctorPlannedDateViewModel>(doctor.DoctorCode, _pageNavigationDetails);
        }

        private async Task<IEnumerable<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult>> GetAnalyticDoctorCollection()
        {
            return await _scheduleService.GetAnalyticDoctorPlannedAsync(_pageNavigationDetails.FieldForceEmail,
                    _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue)
                .ConfigureAwait(false);
        }

        private async Task<GroupableObservableCollection<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult>> GetGroupedCollectionAsync(
            IEnumerable<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult> collection)
        {
            return await _scheduleService.GetGroupedDoctorPlannedStatusReportAsync(collection).ConfigureAwait(false);
        }

        private async Task RefreshAnalyticCollectionAsync(IEnumerable<Models.QueryResults.Doctor.AnalyticDoctorPlannedQueryResult> analyticDoctors = null)
        {
            // A null argument means "show everything", so callers pass no argument to reset the
            // search.
            var data = await GetGroupedCollectionAsync(analyticDoctors ?? unFilteredCollection).ConfigureAwait(true);

            // The reset must run on the main thread because search refreshes arrive from Task.Run.
            // Setting ItemCount in the same call keeps the count and the list changing together.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                AnalyticDoctorPlannedCollection.Reset(data);

                ItemCount = unFilteredCollection.Count;
            }).ConfigureAwait(false);
        }

        private bool ShouldWeAddSearchBar()
        {
            var badVersion = new[]
            {
                "5.0",
                "5.1",
                "5.1.0",
                "5.1.1",
            };
            // The search bar is left out only on Android when the version string exactly matches a
            // listed value. For example, "5.1.1" returns false, while "5.1.2" or any iOS version
            // returns true.
            if (DeviceInfo.Platform == DevicePlatform.Android && badVersion.Contains(DeviceInfo.VersionString))
                return false;

            return true;
        }

        private void AddSearchBar()
        {
            MessagingCenter.Send(this, "AddSearchBar");
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                searchCancellationTokenSource?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
