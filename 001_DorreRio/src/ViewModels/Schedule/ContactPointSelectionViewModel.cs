/*
 * Shows a searchable list of contact points of one ContactPointType, and reports the one the user
 * picks. InitializeAsync may first ask the view for a search bar, then loads the list from
 * IContactPointService. The loaded items are kept in an unfiltered list and also shown in
 * ContactPointCollection. SearchCommand filters that unfiltered list on a background task,
 * cancelling any search still running, and hands the result to the main thread.
 * SelectionChangedCommand sends the chosen item with its type over MessagingCenter and navigates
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
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models.Dtos.Schedule;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Schedule
{
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("Usage", "CA2213:Disposable fields should be disposed")]
    public class ContactPointSelectionViewModel : BaseViewModel, IDisposable
    {
        #region Properties

        #region Commands

        public ICommand SelectionChangedCommand
        {
            get
            {
                // Created on first access and then reused, so the view always binds to the same
                // command instance.
                return selectionChangedCommand ??= new Command<ContactPointDto>(SelectionChangedAction);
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
        /// The list the view binds to; it is refilled whole through Reset rather than edited item
        /// by item.
        /// </summary>
        public ObservableCollectionFast<ContactPointDto> ContactPointCollection { get; } = new ObservableCollectionFast<ContactPointDto>();

        #endregion

        #region Members

        /// <summary>
        /// Holds every loaded item so each search filters the full list, and an empty search
        /// restores it.
        /// </summary>
        private readonly ICollection<ContactPointDto> unFilteredCollection = new List<ContactPointDto>();
        private ICommand selectionChangedCommand;
        private ICommand searchCommand;
        private Task searchTask;
        /// <summary>
        /// Belongs to the latest search only; a newer search cancels it through this source.
        /// </summary>
        private CancellationTokenSource searchCancellationTokenSource;
        private readonly ContactPointType _contactPointType;
        private readonly IContactPointService _contactPointService;

        #endregion

        #region Ctor

        public ContactPointSelectionViewModel(ContactPointType contactPointType, INavigationService navigationService, IContactPointService contactPointService)
            : base(navigationService)
        {
            _contactPointType = contactPointType;
            _contactPointService = contactPointService;
            Title = "Contact Point";
        }

        #endregion

        #region Overrides of BaseViewModel

        public override async Task InitializeAsync()
        {
            // The search bar request is sent before loading, so the view can add it while the data
            // is still being fetched.
            if (ShouldWeAddSearchBar())
                AddSearchBar();

            await InitializeContactPointCollection().ConfigureAwait(true);
        }

        #endregion

        #region Private Helpers

        private void SelectionChangedAction(ContactPointDto contactPoint)
        {
            // A null selection, such as a cleared selection, sends nothing and stays on the page.
            if (contactPoint == null)
                return;

            // The type goes with the item so a subscriber can tell which kind of contact point was
            // chosen.
            var result = (_contactPointType, contactPoint);
            MessagingCenter.Send(this, "ContactPointSelected", result);
            _ = _navigationService.NavigateBackAsync();
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // Only the previous search is cancelled; its filter loop then throws at its next
                // item check and never posts its results.
                if (searchTask != null && searchTask.IsRunning())
                    searchCancellationTokenSource.Cancel();

                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;

                // If the token is already cancelled before the task starts, the task does not run
                // at all.
                searchTask = Task.Run(() =>
                {
                    if (string.IsNullOrEmpty(searchText))
                    {
                        // The bound collection is changed on the main thread, because the
                        // filtering runs on a pool thread.
                        Device.BeginInvokeOnMainThread(() => ContactPointCollection.Reset(unFilteredCollection));
                        return;
                    }

                    // Example: the search text "nor" matches "North Gate" because IndexOf returns
                    // 0; items whose ContactPoint is null never match.
                    var filteredCollection = unFilteredCollection.Where(i =>
                    {
                        // Cancellation is checked for each item while the query is enumerated,
                        // so a newer search stops this one partway through.
                        ct.ThrowIfCancellationRequested();
                        // This is a substring match that ignores case.
                        return i.ContactPoint != null && i.ContactPoint.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
                    }).ToList();

                    // This check stops a search that was superseded after filtering ended from
                    // overwriting the newer results.
                    ct.ThrowIfCancellationRequested();
                    Device.BeginInvokeOnMainThread(() => ContactPointCollection.Reset(filteredCollection));
                }, ct);
            }

            catch (Exception e)
            {
                // This catch only covers errors raised while starting the search; exceptions
                // inside the running task end that task instead.
                Crashes.TrackError(e);
            }

        }

        private async Task InitializeContactPointCollection()
        {
            // ConfigureAwait(true) resumes on the calling context, so the Reset below runs there
            // and not on a pool thread.
            var contactPointCollection = await _contactPointService.GetContanctPointCollectionAsync(_contactPointType).ConfigureAwait(true);
            // With no data, both lists stay empty and search has nothing to match.
            if (contactPointCollection == null || !contactPointCollection.Any())
                return;

            contactPointCollection.ForEach(x => unFilteredCollection.Add(x));
            ContactPointCollection.Reset(contactPointCollection);
        }

        /// <summary>
        /// Returns false only on Android when VersionString is exactly one of the four listed
        /// strings; for example "5.1" gives false, but "5.1.2" gives true.
        /// </summary>
        private bool ShouldWeAddSearchBar()
        {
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
