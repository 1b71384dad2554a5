/*
 * Shows a searchable list of doctor summaries for the field-force member and date held in the page
 * navigation details, and opens a detail page when a doctor is picked. InitializeAsync first asks
 * the page for a search bar unless the device runs a listed Android version. It then loads the
 * summaries, maps them to DTOs and keeps that full list in unFilteredCollection. SearchAction
 * filters the stored list on a background task, cancelling any search still running, and swaps the
 * result into the bound collection on the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class DoctorSummaryViewModel : BaseViewModel
    {
        private string heading;
        private int itemCount;
        /// <summary>
        /// Shown while the list is empty; it switches to "No items Available" once the first load
        /// finishes, so an empty list then reads as no data rather than still loading.
        /// </summary>
        private string emptyCollectionText = "Loading...";
        public ObservableCollectionFast<DoctorSummaryDto> DoctorSummaryCollection { get; } = new ObservableCollectionFast<DoctorSummaryDto>();

        public string Heading
        {
            get => heading;
            set => SetProperty(ref heading, value);
        }

        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        public string EmptyCollectionText
        {
            get => emptyCollectionText;
            set => SetProperty(ref emptyCollectionText, value);
        }

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand =
                                                       new Command<DoctorSummaryDto>(SelectionChangedAction));

        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Command<string>(SearchAction));

        private ICommand selectionChangedCommand;
        private ICommand searchCommand;
        private Task searchTask;
        private CancellationTokenSource searchCancellationTokenSource;
        /// <summary>
        /// Full mapped result of the last load. Every search filters this rather than the displayed
        /// collection, so clearing or widening the text brings rows back. It starts empty, so a
        /// search before loading yields no rows.
        /// </summary>
        private IEnumerable<DoctorSummaryDto> unFilteredCollection = new List<DoctorSummaryDto>();

        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly IDoctorCallReportRepository _doctorSummaryRepository;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;

        public DoctorSummaryViewModel(PageNavigationDetails pageNavigationDetails,
                                      IDoctorCallReportRepository doctorSummaryRepository,
                                      IMapper mapper,
                                      INavigationService navigationService,
                                      ISessionService sessionService) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _doctorSummaryRepository = doctorSummaryRepository;
            _mapper = mapper;
            _sessionService = sessionService;
            Title = _sessionService.NamingScheme.AnalyticDoctorSummary;
            Heading = Title;
        }

        public override async Task InitializeAsync()
        {
            if (ShouldWeAddSearchBar())
            {
                AddSearchBar();
            }

            await InitializeDoctorSummaryCollection().ConfigureAwait(false);
        }

        private async void SelectionChangedAction(DoctorSummaryDto doctorSummary)
        {
            if (doctorSummary == null)
            {
                return;
            }
            // Clears the list selection before navigating so the same doctor can be tapped again
            // after coming back.
            MessagingCenter.Send(this, "CollectionViewClearSelection");

            // Carries the same email and date as the summary query, plus the picked doctor's code;
            // a missing date is sent as DateTime.MinValue.
            var navArgs = new DoctorSummaryDetailQuery
                          {
                              FieldForceEmail = _pageNavigationDetails.FieldForceEmail,
                              DateTime = _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue,
                              DoctorCode = doctorSummary.DoctorCode
                          };

            await _navigationService.NavigateToAsync<DoctorSummaryDetailViewModel>(navArgs).ConfigureAwait(false);
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // A search still running is cancelled so that its results never replace those of
                // this newer search.
                if (searchTask != null && searchTask.IsRunning())
                {
                    searchCancellationTokenSource.Cancel();
                }

                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;

                // Because ct is passed to Task.Run, a search cancelled before it starts never
                // runs. Null or empty text returns the whole stored list.
                searchTask = Task.Run(() =>
                {
                    if (string.IsNullOrEmpty(searchText))
                    {
                        return unFilteredCollection.ToList();
                    }

                    // Where is lazy, so this check runs per item during ToList below;
                    // cancellation can stop the filter part way through.
                    var filteredList = unFilteredCollection.Where(i =>
                    {
                        ct.ThrowIfCancellationRequested();
                        // Matches case-insensitively on name, specialty or working area; for
                        // example "card" matches a specialty of "Cardiology".
                        return i.DoctorName.Contains(searchText, System.StringComparison.OrdinalIgnoreCase)
                           || i.Specialty.Contains(searchText, System.StringComparison.OrdinalIgnoreCase)
                           || i.WorkingArea.Contains(searchText, System.StringComparison.OrdinalIgnoreCase);
                    });
                    ct.ThrowIfCancellationRequested();
                    return filteredList.ToList();
                }, ct).ContinueWith((t, a) =>
                {
                    // OnlyOnRanToCompletion skips cancelled or faulted searches. A search
                    // cancelled after its filter finished still completes normally, so this check
                    // drops that stale result.
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }
                    DoctorSummaryCollection.Reset(t.Result);
                    ItemCount = t.Result.Count;
                    // Raised for the collection property itself, on top of whatever notification
                    // Reset raises.
                    OnPropertyChanged(nameof(DoctorSummaryCollection));
                }, null, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (System.Exception ex)
            {
                // Only exceptions thrown while starting the search reach this catch, for example
                // TaskScheduler.FromCurrentSynchronizationContext throwing when the caller has no
                // synchronization context. Errors inside the task are not rethrown here.
                Crashes.TrackError(ex);
            }
        }

        private async Task InitializeDoctorSummaryCollection()
        {
            var queryArgs = new DoctorSummaryDetailQuery
                            {
                                FieldForceEmail = _pageNavigationDetails.FieldForceEmail,
                                DateTime = _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue
                            };
            // ConfigureAwait(true) resumes on the captured context, so the bound collection and
            // the properties below are updated there.
            var result = await _doctorSummaryRepository.GetDoctorSummary(queryArgs).ConfigureAwait(true);

            unFilteredCollection = _mapper.Map<IEnumerable<DoctorSummaryDto>>(result);
            DoctorSummaryCollection.Reset(unFilteredCollection);
            ItemCount = unFilteredCollection.Count();
            EmptyCollectionText = "No items Available";
        }

        /// <summary>
        /// Returns false only on Android when the OS version string exactly equals one of the
        /// listed values. For example, "5.1.1" gets no search bar, while "6.0" or any other
        /// platform gets one.
        /// </summary>
        private bool ShouldWeAddSearchBar()
        {
            var androidSdkVersionsHavingIssue = new[] { "5.0", "5.1", "5.1.0", "5.1.1" };
            return !(Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.Android &&
                     androidSdkVersionsHavingIssue.Contains(Xamarin.Essentials.DeviceInfo.VersionString));
        }

        private void AddSearchBar()
        {
            // Only posts a message; whatever subscribes to "AddSearchBar" for this view model adds
            // the bar.
            MessagingCenter.Send<DoctorSummaryViewModel>(this, "AddSearchBar");
        }
    }
}
