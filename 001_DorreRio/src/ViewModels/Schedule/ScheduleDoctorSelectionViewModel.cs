/*
 * Lets the user assign doctors to the morning or evening slot of one schedule, or remove them, and
 * then saves the result. InitializeAsync loads the doctors once into unFilteredCollection, which
 * acts as the master list. Search, selection and regrouping all read that list. A selection
 * changes the ScheduleDetailType of the matching item in place and records that item in
 * changedDoctors. SaveAction checks the configured limit, writes only the changed doctors, sets
 * the schedule's approval state, broadcasts the new assignment and navigates back.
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
using DorreRio.Entities.Schedule;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Schedule
{
    public class ScheduleDoctorSelectionViewModel : BaseViewModel, IDisposable
    {
        private int itemCount;

        /// <summary>
        /// Set only by SearchAction, to the number of items that matched the latest search text.
        /// </summary>
        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        private ICommand searchCommand;

        /// <summary>
        /// Each command is created on first read and cached with ??=, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand SearchCommand =>
            searchCommand ??= new Command<string>(SearchAction);

        private ICommand selectionChangedCommand;

        public ICommand SelectionChangedCommand =>
            selectionChangedCommand ??= new Command<ScheduleDoctorQueryResult>(SelectionChangedAction);

        private ICommand saveCommand;

        public ICommand SaveCommand =>
            saveCommand ??= new Command(SaveAction);

        private ICommand viewDoctorScheduleDaysCommand;

        public ICommand ViewDoctorScheduleDaysCommand =>
            viewDoctorScheduleDaysCommand ??= new Command<ScheduleDoctorQueryResult>(ViewDoctorScheduleDaysAction);

        /// <summary>
        /// The bound grouped list; its contents are swapped through Reset rather than by replacing
        /// the object, which is why the property has no setter.
        /// </summary>
        public GroupableObservableCollection<ScheduleDoctorQueryResult> DoctorCollection { get; } = new();

        /// <summary>
        /// Doctors whose code is in the query's AssignedDoctorCode when the screen loads; these
        /// count toward the save limit even if untouched.
        /// </summary>
        private readonly List<ScheduleDoctorQueryResult> assignedDoctors = new();
        /// <summary>
        /// Holds one entry per DoctorCode the user has acted on, including deleted ones (Unset),
        /// and is the only list written to the repository on save.
        /// </summary>
        private readonly List<ScheduleDoctorQueryResult> changedDoctors = new();
        private readonly ICollection<ScheduleDoctorQueryResult> originalCollection = new List<ScheduleDoctorQueryResult>();
        /// <summary>
        /// Master list for searching and regrouping; selection edits its items in place, so
        /// filtered views and changedDoctors share the same instances.
        /// </summary>
        private readonly List<ScheduleDoctorQueryResult> unFilteredCollection = new();

        private readonly ScheduleDoctorSelectionQuery _scheduleDoctorSelectionQuery;
        private readonly IDoctorRepository _doctorRepository;
        private readonly ISessionService _sessionService;
        private readonly IScheduleDoctorRepository _scheduleDoctorRepository;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly IMapper _mapper;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Track the latest background search so that a new search can cancel the one still
        /// running.
        /// </summary>
        private Task searchTask;
        private CancellationTokenSource searchCancellationTokenSource;

        public ScheduleDoctorSelectionViewModel(
            ScheduleDoctorSelectionQuery scheduleDoctorSelectionQuery,
            IDoctorRepository doctorRepository,
            ISessionService sessionService,
            IScheduleDoctorRepository scheduleDoctorRepository,
            IScheduleRepository scheduleRepository,
            IMapper mapper,
            INavigationService navigationService,
            IDialogService dialogService
        ) : base(navigationService)
        {
            Title = "Doctor Selection";
            _scheduleDoctorSelectionQuery = scheduleDoctorSelectionQuery;
            _doctorRepository = doctorRepository;
            _sessionService = sessionService;
            _scheduleDoctorRepository = scheduleDoctorRepository;
            _scheduleRepository = scheduleRepository;
            _mapper = mapper;
            _dialogService = dialogService;
        }

        public override async Task InitializeAsync()
        {
            // The search-bar message is sent before loading, so the view can add the bar while
            // data is fetched.
            if (ShouldWeAddSearchBar())
            {
                AddSearchBar();
            }
            // The returned name-ordered sequence is deferred, so each of the next three consumers
            // enumerates it separately.
            var collection = await GetDoctorCollectionAsync();
            collection.ForEach(c => originalCollection.Add(c));
            InitializeAssignedDoctor(collection);
            unFilteredCollection.Clear();
            unFilteredCollection.AddRange(collection);
            // Nothing runs after this await, so it does not need to resume on the captured
            // context.
            await ResetGroupedCollectionAsync().ConfigureAwait(false);
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // Only a search still in progress is cancelled; a finished task leaves the old
                // token source untouched.
                if (searchTask != null && searchTask.IsRunning())
                {
                    searchCancellationTokenSource.Cancel();
                }

                searchCancellationTokenSource = new CancellationTokenSource();
                var ct = searchCancellationTokenSource.Token;

                searchTask = Task.Run(async () =>
                    {
                        // Empty text restores the full list rather than filtering, for example
                        // after the user clears the search box.
                        if (string.IsNullOrEmpty(searchText))
                        {
                            var earlier = await GetGroupedCollectionAsync(unFilteredCollection);
                            // Checked after grouping so a search cancelled by newer input does not
                            // overwrite newer results.
                            ct.ThrowIfCancellationRequested();
                            // Collection and count changes are marshalled to the UI thread because
                            // this code runs on a pool thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                DoctorCollection.Reset(earlier);
                                ItemCount = unFilteredCollection.Count();
                            });
                        }
                        else
                        {
                            // Where is deferred, so the cancellation check inside the predicate
                            // runs only when grouping and Count enumerate it. Matching ignores
                            // case: "car" matches a DoctorName of "Carter".
                            var filteredList = unFilteredCollection.Where(i =>
                            {
                                ct.ThrowIfCancellationRequested();
                                return i.DoctorName.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                                       i.CombinedString.Contains(searchText, StringComparison.OrdinalIgnoreCase);
                            });
                            ct.ThrowIfCancellationRequested();
                            var later = await GetGroupedCollectionAsync(filteredList);
                            // Count enumerates filteredList again and runs the predicate a second
                            // time.
                            var count = filteredList.Count();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                DoctorCollection.Reset(later);
                                ItemCount = count;
                            });
                        }
                    }, ct)
                    .ContinueWith(t => { OnPropertyChanged(nameof(DoctorCollection)); }, CancellationToken.None,
                        TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        private async void SelectionChangedAction(ScheduleDoctorQueryResult doctor)
        {
            // A null argument, such as from a cleared selection, is ignored.
            if (doctor == null)
            {
                return;
            }

            MessagingCenter.Send(this, "CollectionViewClearSelection");

            var option = string.Empty;

            // Both 0 and Unset mean the doctor has no slot. For example, a Morning doctor is
            // offered "Move to Evening" and "Delete", while an unassigned one is offered the two
            // Add options.
            if (doctor.ScheduleDetailType is not 0 and not ScheduleDetailType.Unset)
            {
                string optionAvailable = doctor.ScheduleDetailType switch
                {
                    ScheduleDetailType.Morning => "Move to Evening",
                    ScheduleDetailType.Evening => "Move to Morning",
                    _ => null,
                };
                option = await _dialogService.DisplayActionSheet("Action", "Cancel", null,
                    optionAvailable, "Delete").ConfigureAwait(true);
            }
            else
            {
                option = await _dialogService.DisplayActionSheet("Action", "Cancel", null, "Add to Morning", "Add to Evening").ConfigureAwait(true);
            }

            // Dismissing the sheet (null) or choosing Cancel leaves everything unchanged.
            if (option == null || option.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Looks up the master-list item by DoctorCode so that the instance used by grouping
            // and saving is the one that changes.
            var selected = unFilteredCollection.FirstOrDefault(c => c.DoctorCode == doctor.DoctorCode);
            // "Delete" matches no case and falls to Unset, which moves the doctor to the
            // UnAssigned group and excludes it from the save count.
            selected.ScheduleDetailType = option switch
            {
                "Add to Morning" => ScheduleDetailType.Morning,
                "Add to Evening" => ScheduleDetailType.Evening,
                "Move to Evening" => ScheduleDetailType.Evening,
                "Move to Morning" => ScheduleDetailType.Morning,
                _ => ScheduleDetailType.Unset
            };

            UpdateChangedDoctor(selected);
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            // Not awaited; it regroups the whole master list, so any active search text is not
            // reapplied to the result.
            ResetGroupedCollectionAsync();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
        }

        private async void SaveAction()
        {
            // Union keeps a doctor once when it sits in both lists as the same instance; only
            // doctors with a slot are counted and broadcast.
            var newDoctors = assignedDoctors.Union(changedDoctors).Where(d => d.ScheduleDetailType != ScheduleDetailType.Unset).ToList();
            int countOfDoctor = newDoctors.Where(d => d.ScheduleDetailType != ScheduleDetailType.Unset).Count();
            int maxCountOfDoctor = _sessionService.Configuration.ScheduleDoctorAddLimit;
            // For example, with a limit of 10 and 11 doctors holding a slot, the message is shown
            // and nothing is saved.
            if (countOfDoctor > maxCountOfDoctor)
            {
                await _dialogService.ShowMessage(
                    $"You can only add {maxCountOfDoctor} {_sessionService.NamingScheme.Doctor} and you have added {countOfDoctor}",
                    "Error: Limit exceeded", "Ok");
                return;
            }

            // Only changedDoctors are mapped, so deleted doctors (Unset) are also passed to the
            // replace call with their cleared type.
            var doctorEntities = _mapper.Map<IEnumerable<ScheduleDoctorEntity>>(changedDoctors);
            doctorEntities.ForEach(d =>
            {
                // Entities without a Guid get a new one; existing Guids are kept.
                if (d.ScheduleDoctorGuid == default)
                {
                    d.ScheduleDoctorGuid = Guid.NewGuid();
                }

                d.FieldForceEmailAddress = _scheduleDoctorSelectionQuery.FieldForceEmail;
                d.ScheduleDate = _scheduleDoctorSelectionQuery.ScheduleDate;
                d.ScheduleNo = _scheduleDoctorSelectionQuery.ScheduleNo;
                d.CreatedAt = DateTime.Now;
                d.CreatedByUserGuid = _sessionService.CurrentUser.Uuid;
                d.LevelCode = _scheduleDoctorSelectionQuery.FieldForceLevelCode;
                d.ScheduleLogId = _scheduleDoctorSelectionQuery.ScheduleLogId;
            });

            await _scheduleDoctorRepository.ReplaceForScheduleAsync(doctorEntities).ConfigureAwait(true);
            // Defaults to Draft with the approver fields cleared, so each save resets any earlier
            // approval.
            var approvalCommand = new ScheduleApprovalStatusChangeQuery
            {
                ScheduleNo = _scheduleDoctorSelectionQuery.ScheduleNo,
                ScheduleDate = _scheduleDoctorSelectionQuery.ScheduleDate,
                FieldForceEmailAddress = _scheduleDoctorSelectionQuery.FieldForceEmail,
                ApprovalState = ScheduleApprovalState.Draft,
                ApprovedByLevelCode = null,
                ApprovedByGuid = null
            };
            // Pending is set only when the configuration enables the prompt and the user answers
            // Yes; otherwise the state stays Draft.
            if (_sessionService.Configuration.IsScheduleDoctorApprovalConfirmationEnabled)
            {
                if (await _dialogService.ShowMessage("Do you want to send it for approval?", "Request Approval", "Yes", "No"))
                {
                    approvalCommand.ApprovalState = ScheduleApprovalState.Pending;
                }
            }

            _scheduleRepository.ChangeApprovalStatusForSchedule(approvalCommand);

            // Subscribers receive newDoctors, which includes untouched assigned doctors, not only
            // the changed ones.
            MessagingCenter.Send(this, "ScheduleDoctorUpdated", newDoctors);
            SyncAppService.Instance.ScheduleDoctorSyncUpAsync();
            _navigationService.NavigateBackAsync();
        }

        private void ViewDoctorScheduleDaysAction(ScheduleDoctorQueryResult doctor)
        {
            // Passes the schedule's field-force email and date together with the doctor code to
            // the planned-date analytics page.
            var pageNavigationDetails = new PageNavigationDetails
            {
                FieldForceEmail = _scheduleDoctorSelectionQuery.FieldForceEmail,
                SelectedDateTime = _scheduleDoctorSelectionQuery.ScheduleDate
            };
#pragma warning disable 4014
            // Not awaited, so the command handler returns at once.
            _navigationService.NavigateToAsync<Analytics.AnalyticDoctorPlannedDateViewModel>(doctor.DoctorCode, pageNavigationDetails);
#pragma warning restore 4014
        }

        private async Task<IEnumerable<ScheduleDoctorQueryResult>> GetDoctorCollectionAsync()
        {
            var doctors = await _scheduleDoctorRepository.GetByEmailAddressAsync(_scheduleDoctorSelectionQuery).ConfigureAwait(true);
            // The ordering is deferred and runs again on each enumeration.
            var orderedEnumerable = doctors.OrderBy(d => d.DoctorName);
            return orderedEnumerable;
        }

        private void InitializeAssignedDoctor(IEnumerable<ScheduleDoctorQueryResult> collection)
        {
            // Cleared first so that a repeated initialization does not add duplicates.
            assignedDoctors.Clear();
            assignedDoctors.AddRange(collection.Where(d => _scheduleDoctorSelectionQuery.AssignedDoctorCode.Contains(d.DoctorCode)));
        }

        private Task<GroupableObservableCollection<ScheduleDoctorQueryResult>> GetGroupedCollectionAsync(
            IEnumerable<ScheduleDoctorQueryResult> collection
        )
        {
            // Collects the doctors with no slot (Unset or 0), sorted by name, under the heading
            // "UnAssigned".
            var unAssigned = new GroupableCollection<ScheduleDoctorQueryResult>(
                "UnAssigned",
                "U",
                collection.Where(d => d.ScheduleDetailType == ScheduleDetailType.Unset || d.ScheduleDetailType == 0).OrderBy(d => d.DoctorName)
            );
            // Wrapped in Task.FromResult, so the grouping is done synchronously by whoever calls
            // this method.
            return Task.FromResult(
                new GroupableObservableCollection<ScheduleDoctorQueryResult>(
                    collection.Except(unAssigned).GroupBy(
                            d => d.ScheduleDetailType,
                            (sd, subList) => new GroupableCollection<ScheduleDoctorQueryResult>(
                                sd.ToString(),
                                sd.ToString(),
                                subList.OrderBy(x => x.DoctorName) // This is to ensure the detailing type should be listed by doctorName
                            )
                        )
                        .OrderByDescending(x => x.Heading))
                    {
                        // For this order to work, the string of the enum should exist in this order
                        unAssigned,
                    }
                );
        }

        private void UpdateChangedDoctor(ScheduleDoctorQueryResult doctor)
        {
            // Keeps one entry per DoctorCode: a doctor seen for the first time is added, and a
            // repeat only copies the new slot type onto the stored entry.
            var changedDoctor = changedDoctors.FirstOrDefault(d => d.DoctorCode == doctor.DoctorCode);
            if (changedDoctor == null)
            {
                changedDoctors.Add(doctor);
            }
            else
            {
                changedDoctor.ScheduleDetailType = doctor.ScheduleDetailType;
            }
        }

        private async Task ResetGroupedCollectionAsync()
        {
            // ConfigureAwait(true) keeps Reset on the caller's context, which is the UI thread
            // when this is called from the selection handler.
            var data = await GetGroupedCollectionAsync(unFilteredCollection).ConfigureAwait(true);
            DoctorCollection.Reset(data);
        }

        private bool ShouldWeAddSearchBar()
        {
            var badAndroidVersion = new[] { "5.0", "5.1", "5.1.0", "5.1.1" };
            // Returns false only for Android with version string 5.0, 5.1, 5.1.0 or 5.1.1; every
            // other platform and version gets the search bar.
            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android && badAndroidVersion.Contains(Xamarin.Essentials.DeviceInfo.VersionString))
            {
                return false;
            }

            return true;
        }

        private void AddSearchBar()
        {
            MessagingCenter.Send(this, "AddSearchBar");
        }

        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            // Only the most recent search token source is held, so that is the only one disposed
            // here.
            if (disposing)
            {
                searchCancellationTokenSource?.Dispose();
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
