/*
 * Drives a tour-planning screen that lists one field force member's schedules for a selected
 * period, lets the user open doctors, edit entries, approve or reject them, and move them to new
 * dates. InitializeAsync first loads the schedules, then loads the distance, visit type and
 * senior-accompanied lookups side by side. It then computes each schedule's edit flag and fills
 * its display names from those lookups. Approval mode and rearrange mode are toggled from
 * commands, exclude each other, and share a tinted status bar that is restored from the colour
 * captured at construction. Rearrange mode collects date moves in a change list and saves them on
 * the second tap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Models.Dtos.Schedule.Temp;
using DorreRio.Models.Queries.Schedule;
using DorreRio.Services;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Color = System.Drawing.Color;
using DateTime = System.DateTime;

namespace DorreRio.ViewModels.Schedule
{
    /// <summary>
    /// Page navigation details identify the field force member being viewed (email, level code,
    /// date), while the session service identifies the signed-in user; most rules compare the two
    /// level codes.
    /// </summary>
    public class ScheduleViewModel : BaseViewModel
    {
        private bool isRearrangeEnabled;
        private bool isMapEnable;
        private bool isDoctorButtonVisible;
        private bool isApprovalButtonEnabled;
        private bool isApprovalModeEnabled;
        private DateTime scheduleDateTime;
        private string doctorHeading;
        private ICommand mapTabCommand;
        private ICommand doctorTapCommand;
        private ICommand editCommand;
        private ICommand selectionChangedCommand;
        private ICommand approvalCommand;
        private ICommand reArrangeCommand;
        private ICommand reArrangeDateSelectedCommand;
        private readonly EventHandler<DateChangedEventArgs> reArrangeDateSelected;
        private bool isReArrangeModeEnabled;
        /// <summary>
        /// Captured once in the constructor; when null, every status bar colour change in this
        /// class is skipped.
        /// </summary>
        private readonly Color? statusBarOriginalColor;
        /// <summary>
        /// The schedule whose date picker is open in rearrange mode; set on selection and read when
        /// a date comes back.
        /// </summary>
        private ScheduleDto _selectedSchedule;
        /// <summary>
        /// Created only for users whose level code is not "07", so it stays null for them and the
        /// appearing and disappearing hooks then do nothing with the toolbar.
        /// </summary>
        private readonly ToolbarItem _approvalToolbarItem;

        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly ISessionService _sessionService;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly IDialogService _dialogService;
        private readonly IDistanceRepository _distanceRepository;
        private readonly IVisitTypeRepository _visitTypeRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IMapper _mapper;
        private readonly IStatusBarService _statusBarService;

        public ObservableCollectionFast<ScheduleDto> ScheduleCollection { get; } = new ObservableCollectionFast<ScheduleDto>();
        public ObservableCollectionFast<DistanceDto> DistanceCollection { get; } = new ObservableCollectionFast<DistanceDto>();
        public ObservableCollectionFast<VisitTypeDto> VisitTypeCollection { get; } = new ObservableCollectionFast<VisitTypeDto>();

        private readonly List<SeniorAccompaniedDto> _seniorAccompaniedCollection = new List<SeniorAccompaniedDto>();
        /// <summary>
        /// Holds at most one entry per LogId, each with the latest date and number that schedule
        /// was moved to; it is sent to the schedule doctor repository on save and then cleared.
        /// </summary>
        private readonly ICollection<ScheduleRearrangeChangeDto> _changedSchedule = new Collection<ScheduleRearrangeChangeDto>();
        private readonly string pageTitle = "Tour Planning";
        /// <summary>
        /// Used for both approval mode and rearrange mode, so the status bar looks the same in
        /// either mode.
        /// </summary>
        private readonly Color ApprovalModeBarColor = Color.FromArgb(14, 0, 173);

        public bool IsRearrangeEnabled
        {
            get => isRearrangeEnabled;
            set => SetProperty(ref isRearrangeEnabled, value);
        }

        public bool IsMapEnabled
        {
            get => isMapEnable;
            set => SetProperty(ref isMapEnable, value);
        }

        public DatePickerDto ReArrangeDatePicker
        {
            get => reArrangeDatePicker;
            set => SetProperty(ref reArrangeDatePicker, value);
        }

        public string ReArrangeText
        {
            get => reArrangeText;
            set => SetProperty(ref reArrangeText, value);
        }

        public bool IsDoctorButtonVisible
        {
            get => isDoctorButtonVisible;
            set => SetProperty(ref isDoctorButtonVisible, value);
        }

        public bool IsApprovalButtonEnabled
        {
            get => isApprovalButtonEnabled;
            set => SetProperty(ref isApprovalButtonEnabled, value);
        }

        public bool IsApprovalModeEnabled
        {
            get => isApprovalModeEnabled;
            set => SetProperty(ref isApprovalModeEnabled, value);
        }

        public string ApproveButtonText
        {
            get => approveButtonText;
            set => SetProperty(ref approveButtonText, value);
        }

        public DateTime ScheduleDateTime
        {
            get => scheduleDateTime;
            set => SetProperty(ref scheduleDateTime, value);
        }

        public string DoctorHeading
        {
            get => doctorHeading;
            set => SetProperty(ref doctorHeading, value);
        }

        public ICommand MapTabCommand => mapTabCommand ??= new Command<Position>(MapTabAction);
        public ICommand DoctorTapCommand => doctorTapCommand ??= new Command<ScheduleDto>(DoctorTapAction);
        public ICommand EditCommand => editCommand ??= new Command<ScheduleDto>(EditAction);
        public ICommand SelectionChangedCommand => selectionChangedCommand ??= new Command<ScheduleDto>(SelectionChangedAction);
        public ICommand ApprovalCommand => approvalCommand ??= new Command(ApprovalAction);
        public ICommand ReArrangeCommand => reArrangeCommand ??= new Command(ReArrangeTapAction);
        public ICommand ReArrangeDateSelectedCommand => reArrangeDateSelectedCommand ??= new Command<DateTime?>(ReArrangeDateSelectedAction);

        private DatePickerDto reArrangeDatePicker = new DatePickerDto();
        private string reArrangeText = "ReArrange";
        private string approveButtonText = "Approve";

        public ScheduleViewModel(PageNavigationDetails pageNavigationDetails, ISessionService sessionService,
            IScheduleRepository scheduleRepository, IDialogService dialogService, IDistanceRepository distanceRepository,
            IVisitTypeRepository visitTypeRepository, ISeniorAccompaniedRepository seniorAccompaniedRepository,
            AppTimeManagementService timeManagementService, IMapper mapper,
            INavigationService navigationService) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _sessionService = sessionService;
            _scheduleRepository = scheduleRepository;
            _dialogService = dialogService;
            _distanceRepository = distanceRepository;
            _visitTypeRepository = visitTypeRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _timeManagementService = timeManagementService;
            _mapper = mapper;
            // The rearrange button is available only when the configuration enables it;
            // ReArrangeTapAction checks this flag first.
            IsRearrangeEnabled = _sessionService.Configuration.IsScheduleRearrangeButtonEnabled;
            _statusBarService = DependencyService.Get<IStatusBarService>();
            // A missing date falls back to DateTime.MinValue rather than today.
            ScheduleDateTime = _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue;
            pageTitle = _sessionService.NamingScheme.TourPlanning;
            Title = pageTitle;
            DoctorHeading = AppContainer.Resolve<ISessionService>().NamingScheme.Doctor ?? "";

            // Level code "07" is compared as a string here; any other value, including an empty or
            // non-numeric one, gets the Approval toolbar item.
            if (_sessionService.CurrentUser.LevelCode != "07")
            {
                _approvalToolbarItem = new ToolbarItem()
                {
                    Text = "Approval",
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0,
                    Command = ApprovalCommand
                };
                ((Shell)Application.Current.MainPage).ToolbarItems.Add(_approvalToolbarItem);
            }

            // Only a non-null colour is kept, so on platforms where the service returns none, the
            // mode colour changes are skipped.
            var statusBarColor = _statusBarService.GetStatusBarColor();
            if (statusBarColor != null)
            {
                statusBarOriginalColor = statusBarColor.Value;
            }
            // The doctor button depends on the viewed field force member's level, not on the
            // signed-in user's level.
            IsDoctorButtonVisible = _pageNavigationDetails.LevelCode == "07";
            IsMapEnabled = _sessionService.Configuration.IsScheduleMapEnabled;

            // The warning is fired without awaiting, so construction goes on while the message is
            // shown.
            if (!ConnectivityService.HasInternetAccess)
            {
                _dialogService.ShowMessage("Before making any changes in schedule please connect to internet", "Please enable internet", "Ok", null);
            }
        }

        public override void OnAppearing()
        {
            // The Contains check stops the same item from being added twice when the page
            // reappears without having disappeared.
            if (_approvalToolbarItem != null &&
                !((Shell)Application.Current.MainPage).ToolbarItems.Contains(_approvalToolbarItem))
            {
                ((Shell)Application.Current.MainPage).ToolbarItems.Add(_approvalToolbarItem);
            }
            // This early return also skips InitializeReArrangeDatePicker, so the picker bounds are
            // set only when a status bar colour was captured.
            if (statusBarOriginalColor == null) return;
            
            // Reapplies the mode colour after returning from another page, since OnDisappearing
            // restored the original colour.
            if (IsApprovalModeEnabled || isReArrangeModeEnabled)
            {
                _statusBarService.SetStatusBarColor(ApprovalModeBarColor);
            }

            InitializeReArrangeDatePicker();
        }

        public override void OnDisappearing()
        {
            // Removal on disappearing keeps the Approval item from showing on other Shell pages.
            if (_approvalToolbarItem != null)
            {
                ((Shell)Application.Current.MainPage).ToolbarItems.Remove(_approvalToolbarItem);
            }
            if (statusBarOriginalColor == null) return;

            _statusBarService.SetStatusBarColor(statusBarOriginalColor.Value);
        }

        public override async Task InitializeAsync()
        {
            // Both level codes must parse as integers; if either fails, approval stays disabled. A
            // larger number ranks higher: a current level of 8 against a field force level of 7
            // enables approval, while 7 against 7 does not.
            if (int.TryParse(_sessionService.CurrentUser.LevelCode, out int currentLevelCode) &&
                int.TryParse(_pageNavigationDetails.LevelCode, out var fieldForceLevelCode))
            {
                // Enable approval if the current user ranks above the selected field force.
                if (currentLevelCode > fieldForceLevelCode)
                {
                    IsApprovalButtonEnabled = true;
                }
            }

            // Not awaited; the subscriptions are made synchronously inside and the returned task
            // is already complete.
            InitializeMessaginCenterAsync();
            // Schedules must be loaded before the edit flags and names below are computed, because
            // those steps walk ScheduleCollection.
            await InitializeScheduleCollectionAsync().ConfigureAwait(true);

            // The three lookup loads do not depend on each other, so they are started together and
            // awaited as a group.
            var distanceTask = InitializeDistanceCollectionAsync();
            var visitTask = InitializeVisitTypeCollectionAsync();
            var seniorTask = InitializeSeniorAccompaniedCollectionAsync();

            await Task.WhenAll(distanceTask, visitTask, seniorTask).ConfigureAwait(true);
            // Runs after the lookups load but only reads level codes and schedule state, so the
            // ordering matters only in that the schedules exist by now.
            UpdateScheduleEditableFlagAsync();

            // Each name update returns an already completed task after doing its work
            // synchronously, so these run one after another on the calling thread.
            var distance = UpdateDistanceNameAsync();
            var senior = UpdateSeniorAccompaniedNameAsync();
            var visit = UpdateVisitTypeAsync();

            await Task.WhenAll(distance, senior, visit).ConfigureAwait(true);
        }

        private void InitializeReArrangeDatePicker()
        {
            // With no selected date, today is used here, unlike the constructor and loader, which
            // fall back to DateTime.MinValue.
            var selectedDate = _pageNavigationDetails.SelectedDateTime ?? DateTime.Now;
            var totalDaysInMonth = DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month);
            // Days inside the locked window cannot be chosen. For example, selected day 20 with 5
            // locked days gives a minimum of the 25th; selected day 28 in a 30-day month gives 33,
            // which is clamped to 30.
            var lastLockedDay = selectedDate.Day + _sessionService.Configuration.ScheduleLockedDays;

            if (lastLockedDay > totalDaysInMonth)
            {
                lastLockedDay = totalDaysInMonth;
            }

            // When clamping applies, the minimum and maximum are the same last day, leaving only
            // one selectable date.
            ReArrangeDatePicker.MinimumDate = new DateTime(selectedDate.Year, selectedDate.Month, lastLockedDay);
            ReArrangeDatePicker.MaximumDate = new DateTime(selectedDate.Year, selectedDate.Month, totalDaysInMonth);
            // The DTO is changed in place rather than replaced, so a change notification is raised
            // by hand for the binding to pick up the new bounds.
            OnPropertyChanged(nameof(ReArrangeDatePicker));
        }

        private Task InitializeMessaginCenterAsync()
        {
            // Unsubscribing first keeps a repeated InitializeAsync from registering the same
            // handler twice on this instance.
            MessagingCenter.Unsubscribe<ScheduleEditViewModel>(this, "RefreshCollectionList");
            MessagingCenter.Unsubscribe<ScheduleDoctorViewModel, ScheduleDoctorCountDto>(this, "ScheduleDoctorUpdated");

            MessagingCenter.Subscribe<ScheduleEditViewModel>(this, "RefreshCollectionList", _ =>
            {
                // An edit page only signals that something changed; the list is refreshed from the
                // items it already holds, not reloaded from the database.
                ScheduleCollection.Update();
            });

            MessagingCenter.Subscribe<ScheduleDoctorViewModel, ScheduleDoctorCountDto>(this, "ScheduleDoctorUpdated", (s, doctorCount) =>
            {
                // The doctor page reports counts by schedule LogId; a count for a schedule not in
                // this list is ignored.
                var schedule = ScheduleCollection.FirstOrDefault(x => x.LogId == doctorCount.ScheduleLogId);
                if (schedule == null) return;

                schedule.MorningPlannedDoctors = doctorCount.MorningDoctorCount;
                schedule.EveningPlannedDoctors = doctorCount.EveningDoctorCount;
            });

            return Task.CompletedTask;
        }

        public async Task InitializeScheduleCollectionAsync()
        {
            // The repository is queried by field force email and the selected date, and the result
            // replaces the whole collection through Reset.
            var schedulesFromDb = await _scheduleRepository.GetByFieldForceEmailAddressAsync(_pageNavigationDetails.FieldForceEmail,
                _pageNavigationDetails.SelectedDateTime ?? DateTime.MinValue).ConfigureAwait(true);

            var schedules = _mapper.Map<IEnumerable<ScheduleDto>>(schedulesFromDb);
            ScheduleCollection.Reset(schedules);
        }

        private async Task InitializeDistanceCollectionAsync()
        {
            // Only active distances that belong to the signed-in user are loaded, not those of the
            // viewed field force member.
            var distancesFromDb = await _distanceRepository.GetWhereAsync(x => x.AppUserId == _sessionService.CurrentUser.AppUserId &&
                                                                               x.IsActive == true);

            var distances = _mapper.Map<IEnumerable<DistanceDto>>(distancesFromDb);
            DistanceCollection.AddRange(distances);
        }

        private async Task InitializeVisitTypeCollectionAsync()
        {
            var visitTypeFromDb = await _visitTypeRepository.GetWhereAsync(x => x.AppUserId == _sessionService.CurrentUser.AppUserId &&
                                                                                x.IsActive == true);

            var visitTypes = _mapper.Map<IEnumerable<VisitTypeDto>>(visitTypeFromDb);
            VisitTypeCollection.AddRange(visitTypes);
        }

        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            var seniorAccompaniedFromDb = await _seniorAccompaniedRepository.GetAllAsync();

            var seniorAccompanieds = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(seniorAccompaniedFromDb);
            // Kept as a plain list because it is used only for name lookups and is not bound to
            // the view.
            _seniorAccompaniedCollection.AddRange(seniorAccompanieds);
        }

        private Task UpdateDistanceNameAsync()
        {
            // With no lookup rows, existing names are left untouched instead of being set to "--".
            if (!DistanceCollection.Any()) return Task.CompletedTask;

            ScheduleCollection.ForEach(s =>
            {
                // The first distance whose code matches wins; a schedule with no match shows "--".
                s.DistanceName = DistanceCollection.FirstOrDefault(d => d.DistanceCode == s.DistanceCode)?.FormatedDistance ?? "--";
            });

            return Task.CompletedTask;
        }

        private Task UpdateSeniorAccompaniedNameAsync()
        {
            if (!_seniorAccompaniedCollection.Any()) return Task.CompletedTask;

            ScheduleCollection.ForEach(s =>
            {
                // Morning and evening are matched independently, so a schedule can show a name for
                // one half and "--" for the other.
                s.MorningSeniorAccompaniedName = _seniorAccompaniedCollection.FirstOrDefault(sa => sa.SeniorAccompaniedCode == s.MorningSeniorAccompaniedCode)?.SeniorAccompaniedName ??
                                                  "--";
                // Each name is looked up with its own code.
                s.EveningSeniorAccompaniedName = _seniorAccompaniedCollection.FirstOrDefault(sa => sa.SeniorAccompaniedCode == s.EveningSeniorAccompaniedCode)?.SeniorAccompaniedName ??
                                                  "--";
            });

            return Task.CompletedTask;
        }

        private Task UpdateVisitTypeAsync()
        {
            if (!VisitTypeCollection.Any()) return Task.CompletedTask;

            ScheduleCollection.ForEach(s =>
            {
                // Matched by VisitCode against the schedule's VisitTypeCode; a schedule with no
                // match shows "--".
                s.VisitTypeName = VisitTypeCollection.FirstOrDefault(v => v.VisitCode == s.VisitTypeCode)?.VisitType ??
                                  "--";
            });

            return Task.CompletedTask;
        }

        private async Task ApprovalItemClicked(ScheduleDto schedule)
        {
            // The action sheet returns the chosen button text, which drives the switch below.
            var result = await _dialogService.DisplayActionSheet("Change Approval status to", "Cancel", "Reject", "Approve");
            if (result.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // If the level code does not parse, 0 is recorded as the approver level.
            int.TryParse(_sessionService.CurrentUser.LevelCode, out var currentLevelCode);

            (ScheduleApprovalState state, Guid approverGuid, int levelCode) = result switch
            {
                "Reject" => (ScheduleApprovalState.Rejected, _sessionService.CurrentUser.Uuid, currentLevelCode),
                "Approve" => (ScheduleApprovalState.Approved, _sessionService.CurrentUser.Uuid, currentLevelCode),
                _ => ((ScheduleApprovalState, Guid, int))default
            };

            schedule.ApprovalState = state;
            schedule.ApprovedByGuid = approverGuid;
            schedule.ApprovedByLevelCode = levelCode;
            schedule.UpdatedAt = DateTime.Now;
            // Both the device time and the time from the time management service are stamped on
            // the schedule.
            schedule.CalculatedUpdatedAt = _timeManagementService.GetCalculatedDateTime();
            // The DTO is mapped to an entity so the repository can persist it; the update call is
            // not awaited before the list refresh.
            var updatedSchedule = _mapper.Map<ScheduleEntity>(schedule);

            _scheduleRepository.UpdateAsync(updatedSchedule);
            ScheduleCollection.Update();
        }

        private Task ReArrangeItemClicked(DateTime newDate)
        {
            // The schedule number is derived from the new date by the converter, called with a
            // null parameter.
            var scheduleNo = new ScheduleNoToDateTimeConverter().GetScheduleNo(newDate, null);
            // A schedule moved more than once keeps a single change entry, overwritten with its
            // latest date and number.
            var distinctSchedule = _changedSchedule.FirstOrDefault(x => x.LogId == _selectedSchedule.LogId);
            if (distinctSchedule == null)
            {
                _changedSchedule.Add(new ScheduleRearrangeChangeDto()
                {
                    LogId = _selectedSchedule.LogId,
                    ScheduleDate = newDate,
                    ScheduleNo = scheduleNo
                });
            }
            else
            {
                distinctSchedule.ScheduleDate = newDate;
                distinctSchedule.ScheduleNo = scheduleNo;
            }

            _selectedSchedule.ScheduleNo = scheduleNo;
            _selectedSchedule.ScheduleDate = newDate;
            _selectedSchedule.UpdatedAt = DateTime.Now;
            _selectedSchedule.CalculatedUpdatedAt = _timeManagementService.GetCalculatedDateTime();

            // The edited DTO replaces the item with the same ScheduleGuid in the list.
            ScheduleCollection.Update(_selectedSchedule, (x) => x.ScheduleGuid == _selectedSchedule.ScheduleGuid, true);

            // The list is re-sorted by date after each move, so a schedule moved from the 3rd to
            // the 10th reappears in date order among the others.
            var sortedSchedule = new List<ScheduleDto>(ScheduleCollection.OrderBy(x => x.ScheduleDate));
            ScheduleCollection.Reset(sortedSchedule);

            return Task.CompletedTask;
        }

        private Task UpdateScheduleEditableFlagAsync()
        {
            // Unparsable level codes become 0 on either side, which affects each comparison below.
            int.TryParse(_pageNavigationDetails.LevelCode, out int fieldForceLevelCode);
            int.TryParse(_sessionService.CurrentUser.LevelCode, out int currentLevelCode);

            ScheduleCollection.ForEach(s =>
            {
                // The checks run in order and the first match wins; a schedule locked for both
                // morning and evening is never editable.
                if (s.IsMorningLocked && s.IsEveningLocked)
                {
                    s.IsEditEnabled = false;
                    return;
                }

                // A pending schedule cannot be edited by a user at the same level as its owner,
                // for example 7 viewing 7.
                if (s.ApprovalState == ScheduleApprovalState.Pending && fieldForceLevelCode == currentLevelCode)
                {
                    s.IsEditEnabled = false;
                    return;
                }

                // An approved schedule cannot be edited by anyone.
                if (s.ApprovalState == ScheduleApprovalState.Approved)
                {
                    s.IsEditEnabled = false;
                    return;
                }

                // A draft cannot be edited by a higher-level reviewer. For example, current level
                // 5 viewing field force level 3 is blocked, while current level 7 is never blocked
                // by this rule.
                if (s.ApprovalState == ScheduleApprovalState.Draft && currentLevelCode != 7 &&
                    fieldForceLevelCode < currentLevelCode)
                {
                    s.IsEditEnabled = false;
                    return;
                }

                // Every schedule that passes all the checks above is editable.
                s.IsEditEnabled = true;
            });

            ScheduleCollection.Update();
            return Task.CompletedTask;
        }

        private bool ValidateReArrange()
        {
            // Schedules are grouped by date; a valid rearrangement has exactly one schedule per
            // date.
            var duplicateSchedule = ScheduleCollection.GroupBy(x => x.ScheduleDate);

            var isValidated = duplicateSchedule.All(x => x.Count() == 1);
            if (!isValidated)
            {
                // Only the first date of each duplicate group is listed, one per line, so two
                // schedules both on the 12th produce a single line for that date.
                var scheduleToShow = duplicateSchedule.Where(x => x.Count() > 1).Select(x => x.First().ScheduleDate.ToString("dd MMMM yyyy", CultureInfo.InvariantCulture));
                _dialogService.ShowMessage(String.Join(Environment.NewLine, scheduleToShow), "Duplicate entry found", "Ok", null);
            }

            return isValidated;
        }

        private void MapTabAction(Position position)
        {
            // A default Position, which is latitude and longitude zero, is treated as no position
            // and ignored.
            if (position == default) return;

            _navigationService.NavigateToAsync<MapPositionSelectViewModel>(position, false);
        }

        private void EditAction(ScheduleDto schedule)
        {
            _navigationService.NavigateToAsync<ScheduleEditViewModel>(_pageNavigationDetails, schedule);
        }

        private void SelectionChangedAction(ScheduleDto schedule)
        {
            // The clear-selection message is sent before any check, so it goes out on every tap,
            // including taps that do nothing else.
            MessagingCenter.Send(this, "CollectionViewClearSelection");

            // Locked or non-editable schedules ignore taps in both modes.
            if (schedule == null || !schedule.IsEditEnabled)
            {
                return;
            }

            // Drafts are skipped in approval mode. The two modes cannot be on at once, so at most
            // one of the two branches below runs.
            if (isApprovalModeEnabled && schedule.ApprovalState != ScheduleApprovalState.Draft)
            {
                // Not awaited; the action sheet and update run on after this method returns.
                ApprovalItemClicked(schedule);
            }

            if (isReArrangeModeEnabled)
            {
                _selectedSchedule = schedule;
                // The view receives the current date to open its picker; the chosen date comes
                // back through ReArrangeDateSelectedCommand.
                MessagingCenter.Send(this, "ShowDatePicker", schedule.ScheduleDate);
            }
        }

        private void DoctorTapAction(ScheduleDto schedule)
        {
            ScheduleQuery scheduleQuery = new ScheduleQuery
            {
                ScheduleDate = schedule.ScheduleDate,
                FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                ScheduleNo = schedule.ScheduleNo,
                FieldForceLevelCode = _pageNavigationDetails.LevelCode,
                ScheduleLogId = schedule.LogId
            };

            // The doctor page is told whether the schedule is editable, so doctor editing follows
            // the same flag.
            _navigationService.NavigateToAsync<ScheduleDoctorViewModel>(scheduleQuery, schedule.IsEditEnabled);
        }

        private async void ApprovalAction()
        {
            // Do nothing if re arrange mode is enabled
            if (isReArrangeModeEnabled)
                return;

            // The same command both enters and leaves approval mode.
            IsApprovalModeEnabled = !IsApprovalModeEnabled;

            if (IsApprovalModeEnabled)
            {
                EnableApprovalMode();
                // Entering approval mode offers a bulk approval of every pending schedule;
                // answering No leaves the user in approval mode to handle items one by one.
                var result = await _dialogService.ShowMessage("Do you want to approved all?", "Request Approval", "Yes", "No");
                if (result)
                {
                    ApproveAllPendingSchedules();
                }
            }
            else
            {
                DisableApprovalMode();
                // Changes are pushed up to the server only when leaving approval mode.
                await SyncAppService.Instance.SyncUpScheduleAsync().ConfigureAwait(false);
            }
        }

        private void ApproveAllPendingSchedules()
        {
            int.TryParse(_sessionService.CurrentUser.LevelCode, out var currentLevelCode);
            // Only pending schedules are changed; drafts, approved and rejected schedules keep
            // their state.
            var pendingSchedules = ScheduleCollection.Where(s => s.ApprovalState == ScheduleApprovalState.Pending).ToList();
            foreach (var schedule in pendingSchedules)
            {
                schedule.ApprovalState = ScheduleApprovalState.Approved;
                schedule.ApprovedByGuid = _sessionService.CurrentUser.Uuid;
                schedule.ApprovedByLevelCode = currentLevelCode;
                schedule.UpdatedAt = DateTime.Now;
                schedule.CalculatedUpdatedAt = _timeManagementService.GetCalculatedDateTime();
            }

            var entitySchedule = _mapper.Map<IEnumerable<ScheduleEntity>>(pendingSchedules);
            // All changed schedules are sent to the repository in a single call; an empty list
            // still reaches it.
            _scheduleRepository.UpdateAsync(entitySchedule);
            ScheduleCollection.Update();
        }

        private void EnableApprovalMode()
        {
            if (statusBarOriginalColor != null)
            {
                _statusBarService.SetStatusBarColor(ApprovalModeBarColor);
            }

            Title = "Approval Mode";
            ApproveButtonText = "Done";
        }

        private void DisableApprovalMode()
        {
            if (statusBarOriginalColor != null)
            {
                _statusBarService.SetStatusBarColor(statusBarOriginalColor.Value);
            }
            
            // Restores the title that the constructor took from the naming scheme.
            Title = pageTitle;
            ApproveButtonText = "Approve";
        }

        private async void ReArrangeTapAction()
        {
            // The lowercase field is read directly here; it holds the same value as
            // IsRearrangeEnabled.
            if (!isRearrangeEnabled) return;

            //Do nothing if approval mode is enabled
            if (IsApprovalModeEnabled)
                return;

            // The first tap only enters rearrange mode; date moves are then made by selecting
            // schedules, and the next tap saves them.
            if (!isReArrangeModeEnabled)
            {
                isReArrangeModeEnabled = true;
                Title = "ReArrange Mode";
                ReArrangeText = "Save";
                if (statusBarOriginalColor != null)
                {
                    _statusBarService.SetStatusBarColor(ApprovalModeBarColor);
                }
                return;
            }

            // If two schedules share a date, the user stays in rearrange mode so the conflict can
            // be fixed before saving.
            if (!ValidateReArrange())
            {
                return;
            }
            
            Title = pageTitle;
            ReArrangeText = "ReArrange";
            if (statusBarOriginalColor != null)
            {
                _statusBarService.SetStatusBarColor(statusBarOriginalColor.Value);
            }
            // OldScheduleDate is cleared on every schedule before the whole collection is mapped
            // and saved, not just the moved ones.
            ScheduleCollection.ForEach(x => x.OldScheduleDate = null);
            ScheduleCollection.Update();
            var scheduleEntity = _mapper.Map<IEnumerable<ScheduleEntity>>(ScheduleCollection);
            // Schedules are saved first, then the doctor plans are rearranged using the collected
            // changes.
            await _scheduleRepository.UpdateAsync(scheduleEntity).ConfigureAwait(true);

            var scheduleDoctorRearrangeQuery = new ScheduleDoctorRearrangeQuery
            {
                FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                ScheduleChanges = _changedSchedule.ToList()
            };
            await AppContainer.Resolve<IScheduleDoctorRepository>().RearrangeDoctorAsync(scheduleDoctorRearrangeQuery).ConfigureAwait(true);

            // Cleared only after both saves, so a new rearrange session starts with an empty
            // change list.
            _changedSchedule.Clear();
            // Both sync calls are started without awaiting them.
            SyncAppService.Instance.SyncUpScheduleAsync();
            SyncAppService.Instance.ScheduleDoctorSyncUpAsync();
            // The mode flag is reset last, after the saves have been awaited and the syncs
            // started.
            isReArrangeModeEnabled = false;
        }

        private void ReArrangeDateSelectedAction(DateTime? dateTime)
        {
            // Ignores a cancelled picker, a date that arrives with no schedule selected, and a
            // date equal to the current one, so no change entry is recorded for a move that
            // changes nothing.
            if (dateTime == null || _selectedSchedule == null) return;
            if (_selectedSchedule.ScheduleDate == dateTime) return;
            ReArrangeItemClicked(dateTime.Value);
        }
    }
}
