/*
 * Shows a searchable list of distances and reports the one the user picks. InitializeAsync may
 * first ask the view for a search bar, then loads the items from IDistanceService. The items are
 * kept in an unfiltered list and shown in DistanceCollection. SearchCommand filters the unfiltered
 * list on a background task, cancelling any search still running, and posts the result to the main
 * thread. SelectionChangedCommand sends the picked DistanceDto over MessagingCenter and navigates
 * back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Schedule
{
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed")]
    public class DistanceSelectionViewModel : BaseViewModel, IDisposable
    {
        #region Properties

        #region Commands

        public ICommand SelectionChangedCommand
        {
            get
            {
                // Created on first access and then reused, so bindings keep the same command.
                return selectionChangedCommand ??= new Command<DistanceDto>(SelectionChangedAction);
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return searchCommand ??= new Command<string>(SearchAction);
            }
        }

        #endregion

        /// <summary>
        /// Bound by the view and refilled whole through Reset.
        /// </summary>
        public ObservableCollectionFast<DistanceDto> DistanceCollection { get; } = new ObservableCollectionFast<DistanceDto>();

        #endregion

        #region Members

        /// <summary>
        /// Keeps every loaded item so each search starts from the full list, and an empty search
        /// restores it.
        /// </summary>
        private readonly ICollection<DistanceDto> unFilteredCollection = new List<DistanceDto>();
        private ICommand selectionChangedCommand;
        private ICommand searchCommand;
        private Task searchTask;
        /// <summary>
        /// Tied to the most recent search; starting another search cancels it through this source.
        /// </summary>
        private CancellationTokenSource searchCancellationTokenSource;
        private readonly IDistanceService _distanceService;

        #endregion

        #region Ctor

        public DistanceSelectionViewModel(INavigationService navigationService, IDistanceService distanceService)
            : base(navigationService)
        {
            _distanceService = distanceService;
            Title = "Distance";
        }

        #endregion

        #region Overrides of BaseViewModel

        public override async Task InitializeAsync()
        {
            if (ShouldWeAddSearchBar())
                AddSearchBar();

            // Loading comes after the search bar request, so the view can add the bar while data
            // is fetched.
            await InitializeDistanceCollection().ConfigureAwait(true);
        }

        #endregion

        #region Private Helpers

        private void SelectionChangedAction(DistanceDto distance)
        {
            // A null selection, for example after the selection is cleared, is ignored and the
            // page stays open.
            if (distance == null)
                return;

            MessagingCenter.Send(this, "DistanceSelected", distance);
            // Navigation is started but not awaited, so the command returns at once.
            _ = _navigationService.NavigateBackAsync();
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // A running search is cancelled; its filter throws at its next per-item check and
                // never posts its list.
                if (searchTask != null && searchTask.IsRunning())
                    searchCancellationTokenSource.Cancel();

                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;

                searchTask = Task.Run(() =>
                {
                    if (string.IsNullOrEmpty(searchText))
                    {
                        // Changes to the bound list are posted to the main thread, since this code
                        // runs on a pool thread.
                        Device.BeginInvokeOnMainThread(() => DistanceCollection.Reset(unFilteredCollection));
                        return;
                    }

                    var filteredCollection = unFilteredCollection.Where(i =>
                    {
                        // Cancellation is checked for each item while the query is enumerated,
                        // so a newer search stops this one partway through.
                        ct.ThrowIfCancellationRequested();
                        // An item matches if either end contains the text, ignoring case; for
                        // example "km" matches a DistanceTo of "5 KM".
                        return i.DistanceTo.Contains(searchText, StringComparison.OrdinalIgnoreCase) || i.DistanceFrom.Contains(searchText, StringComparison.OrdinalIgnoreCase);
                    }).ToList();

                    // Stops a search cancelled after filtering ended from replacing the newer
                    // result.
                    ct.ThrowIfCancellationRequested();
                    Device.BeginInvokeOnMainThread(() => DistanceCollection.Reset(filteredCollection));
                }, ct);
            }

            catch (Exception e)
            {
                // Only errors raised while starting the search reach this catch; exceptions in the
                // task, including cancellation, end that task.
                Crashes.TrackError(e);
            }

        }

        private async Task InitializeDistanceCollection()
        {
            // The awaiting code resumes on the calling context, so the Reset below runs there.
            var distanceCollection = await _distanceService.GetDistanceCollectionAsync().ConfigureAwait(true);
            // With no items, both lists stay empty.
            if (distanceCollection == null || !distanceCollection.Any())
                return;

            distanceCollection.ForEach(x => unFilteredCollection.Add(x));
            DistanceCollection.Reset(distanceCollection);
        }

        private bool ShouldWeAddSearchBar()
        {
            // Returns false only for Android with a VersionString exactly equal to one of these
            // strings; other values, such as "5.1.2", return true.
            var wrongVersionStrings = new[] { "5.0", "5.1", "5.1.0", "5.1.1" };
            return !(Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android && wrongVersionStrings.Contains(Xamarin.Essentials.DeviceInfo.VersionString));
        }

        private void AddSearchBar() => MessagingCenter.Send(this, "AddSearchBar");

        #endregion

        #region IDisposable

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

        #endregion
    }
}
