/*
 * Backs a page that edits one existing schedule entry. The constructor takes the schedule and
 * turns session configuration into flags that show or hide its fields. InitializeAsync fills the
 * pick lists from repositories and preselects the entries whose codes or guids match the schedule.
 * Map positions, contact points and distances are chosen on other pages: the commands navigate
 * there, and MessagingCenter subscriptions write the replies back into Schedule. SaveAction copies
 * the current selections into Schedule, stamps it, maps it to an entity and updates the
 * repository, then starts an upward sync, navigates back and broadcasts a refresh message.
 * InitializeAsync must run before the page is used, because both the lists and the reply handlers
 * are set up there.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Entities.Schedule;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Models.Dtos.Schedule.Temp;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.ViewModels.Schedule
{
    public class ScheduleEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Each of these flags is set once in the constructor from the session configuration and is
        /// not changed anywhere else in this class.
        /// </summary>
        private bool isWorkWithEnabled;
        private bool isAreaEnabled;
        private bool isContactPointEnabled;
        private bool isContactPointListEnabled;
        private bool isVisitTimeEnabled;
        private bool isExceptionEnabled;
        private bool isCallPlannedEnabled;
        private bool isRemarkEnabled;

        private int morningDoctorCount;
        private int eveningDoctorCount;

        private FieldForceDto morningSelectedFieldForce;
        private FieldForceDto eveningSelectedFieldForce;
        private SeniorAccompaniedDto selectedMorningWorkWith;
        private SeniorAccompaniedDto selectedEveningWorkWith;
        private ExceptionDto selectedMorningException;
        private ExceptionDto selectedEveningException;
        private DistanceDto selectedDistance;
        private VisitTypeDto selectedVisitType;
        private VisitPurposeDto selectedVisitPurpose;

        private string doctorHeading;

        /// <summary>
        /// The map tab tapped last. MapTabAction stores it before opening the map page, and the
        /// MapPositionSelected handler reads it to decide which latitude and longitude pair the
        /// reply is written to.
        /// </summary>
        private ScheduleMapType _mapType;

        private ICommand mapTabCommand;
        private ICommand saveCommand;
        private ICommand contactPointTapCommand;
        private ICommand distanceTapCommand;

        /// <summary>
        /// The constructor replaces this instance with its argument. The field and the Schedule
        /// property refer to the same object, and the methods below use both.
        /// </summary>
        private ScheduleDto schedule = new ScheduleDto();
        private bool isFieldForceDropDownVisible = true;
        /// <summary>
        /// Starts true, so the distance page can open until a visit type is chosen.
        /// SelectedVisitTypeChanged rewrites it from CanSelectDistance, and DistanceTapAction reads
        /// it. Unlike the flags above it has no property, so the view gets no notice when it
        /// changes.
        /// </summary>
        private bool isDistanceEnabled = true;

        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly IExceptionService _exceptionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly IVisitPurposeRepository _visitPurposeRepository;
        private readonly IDistanceRepository _distanceRepository;
        private readonly IFieldForceRepository _fieldForceRepository;
        private readonly IVisitTypeRepository _visitTypeRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IContactPointRepository _contactPointRepository;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;

        public bool IsWorkWithEnabled
        {
            get => isWorkWithEnabled;
            set => SetProperty(ref isWorkWithEnabled, value);
        }

        public bool IsAreaEnabled
        {
            get => isAreaEnabled;
            set => SetProperty(ref isAreaEnabled, value);
        }

        public bool IsContactPointEnabled
        {
            get => isContactPointEnabled;
            set => SetProperty(ref isContactPointEnabled, value);
        }

        public bool IsContactPointListEnabled
        {
            get => isContactPointListEnabled;
            set => SetProperty(ref isContactPointListEnabled, value);
        }

        public bool IsVisitTimeEnabled
        {
            get => isVisitTimeEnabled;
            set => SetProperty(ref isVisitTimeEnabled, value);
        }

        public bool IsExceptionEnabled
        {
            get => isExceptionEnabled;
            set => SetProperty(ref isExceptionEnabled, value);
        }

        public bool IsCallPlannedEnabled
        {
            get => isCallPlannedEnabled;
            set => SetProperty(ref isCallPlannedEnabled, value);
        }

        public bool IsRemarkEnabled
        {
            get => isRemarkEnabled;
            set => SetProperty(ref isRemarkEnabled, value);
        }

        public int MorningDoctorCount
        {
            get => morningDoctorCount;
            set => SetProperty(ref morningDoctorCount, value);
        }
        public int EveningDoctorCount
        {
            get => eveningDoctorCount;
            set => SetProperty(ref eveningDoctorCount, value);
        }

        public ScheduleDto Schedule
        {
            get => schedule;
            set => SetProperty(ref schedule, value);
        }

        public bool IsFieldForceDropDownVisible
        {
            get => isFieldForceDropDownVisible;
            set => SetProperty(ref isFieldForceDropDownVisible, value);
        }

        public FieldForceDto MorningSelectedFieldForce
        {
            get => morningSelectedFieldForce;
            set => SetProperty(ref morningSelectedFieldForce, value);
        }

        public FieldForceDto EveningSelectedFieldForce
        {
            get => eveningSelectedFieldForce;
            set => SetProperty(ref eveningSelectedFieldForce, value);
        }

        public SeniorAccompaniedDto SelectedMorningWorkWith
        {
            get => selectedMorningWorkWith;
            set => SetProperty(ref selectedMorningWorkWith, value);
        }

        public SeniorAccompaniedDto SelectedEveningWorkWith
        {
            get => selectedEveningWorkWith;
            set => SetProperty(ref selectedEveningWorkWith, value);
        }

        public ExceptionDto SelectedMorningException
        {
            get => selectedMorningException;
            set => SetProperty(ref selectedMorningException, value);
        }

        public ExceptionDto SelectedEveningException
        {
            get => selectedEveningException;
            set => SetProperty(ref selectedEveningException, value);
        }

        public DistanceDto SelectedDistance
        {
            get => selectedDistance;
            set => SetProperty(ref selectedDistance, value);
        }

        public VisitTypeDto SelectedVisitType
        {
            get => selectedVisitType;
            set
            {
                SetProperty(ref selectedVisitType, value);
                // This runs after every set, even when SetProperty finds the value unchanged, so
                // assigning the same visit type again still reapplies the distance rule.
                SelectedVisitTypeChanged();
            }
        }

        public VisitPurposeDto SelectedVisitPurpose
        {
            get => selectedVisitPurpose;
            set => SetProperty(ref selectedVisitPurpose, value);
        }

        public string DoctorHeading
        {
            get => doctorHeading;
            set => SetProperty(ref doctorHeading, value);
        }

        /// <summary>
        /// Each command is built on first read and then reused from its field.
        /// </summary>
        public ICommand MapTabCommand => mapTabCommand ?? (mapTabCommand = new Command<ScheduleMapType>(MapTabAction));

        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        public ICommand ContactPointTapCommand => contactPointTapCommand ?? (contactPointTapCommand = new Command<ContactPointType>(ContactPointTapAction));

        public ICommand DistanceTapCommand => distanceTapCommand ?? (distanceTapCommand = new Command(DistanceTapAction));

        public ObservableCollectionFast<VisitPurposeDto> VisitPurposeCollection { get; } = new ObservableCollectionFast<VisitPurposeDto>();

        public ObservableCollectionFast<FieldForceDto> FieldForceCollection { get; } = new ObservableCollectionFast<FieldForceDto>();

        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; } = new ObservableCollectionFast<SeniorAccompaniedDto>();

        public ObservableCollectionFast<ExceptionDto> ExceptionCollection { get; } = new ObservableCollectionFast<ExceptionDto>();

        public ObservableCollectionFast<DistanceDto> DistanceCollection { get; } = new ObservableCollectionFast<DistanceDto>();

        public ObservableCollectionFast<VisitTypeDto> VisitTypeCollection { get; } = new ObservableCollectionFast<VisitTypeDto>();

        public ScheduleEditViewModel(
            PageNavigationDetails pageNavigationDetails,
            ScheduleDto schedule,
            IExceptionService exceptionService,
            AppTimeManagementService timeManagementService,
            IScheduleRepository scheduleRepository,
            IVisitPurposeRepository visitPurposeRepository,
            IDistanceRepository distanceRepository,
            IFieldForceRepository fieldForceRepository,
            IVisitTypeRepository visitTypeRepository,
            ISeniorAccompaniedRepository seniorAccompaniedRepository,
            IContactPointRepository contactPointRepository,
            IMapper mapper,
            INavigationService navigationService,
            ISessionService sessionService,
            IDialogService dialogService) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            // Set through the property, so every later change, including those made by the message
            // handlers, lands on the caller's own ScheduleDto object.
            Schedule = schedule;
            _exceptionService = exceptionService;
            _timeManagementService = timeManagementService;
            _scheduleRepository = scheduleRepository;
            _visitPurposeRepository = visitPurposeRepository;
            _distanceRepository = distanceRepository;
            _fieldForceRepository = fieldForceRepository;
            _visitTypeRepository = visitTypeRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _contactPointRepository = contactPointRepository;
            _mapper = mapper;
            _sessionService = sessionService;
            _dialogService = dialogService;

            Title = "Edit...";
            // Falls back to an empty string when the session naming scheme has no doctor label.
            DoctorHeading = _sessionService.NamingScheme.Doctor ?? "";
            // The field force drop-down is hidden only for level code "07". Every other level,
            // including a null one, shows it.
            IsFieldForceDropDownVisible = _pageNavigationDetails.LevelCode != "07";
            IsWorkWithEnabled = _sessionService.Configuration.IsScheduleWorkWithEnabled;
            IsAreaEnabled = _sessionService.Configuration.IsScheduleAreaEnabled;
            IsContactPointEnabled = _sessionService.Configuration.IsScheduleContactPointEnabled;
            // The list flag reads the general IsContactPointEnabled setting rather than one of the
            // schedule settings used around it.
            IsContactPointListEnabled = _sessionService.Configuration.IsContactPointEnabled;
            IsVisitTimeEnabled = _sessionService.Configuration.IsScheduleTimeEnabled;
            IsExceptionEnabled = _sessionService.Configuration.IsScheduleExceptionListEnabled;
            IsCallPlannedEnabled = _sessionService.Configuration.IsScheduleCallPlannedEnabled;
            IsRemarkEnabled = _sessionService.Configuration.IsScheduleRemarksEnabled;
        }

        public override async Task InitializeAsync()
        {
            // Subscriptions are registered before the loads start, so the reply handlers exist by
            // the time any list is filled.
            InitializeMessagingCenter();

            // AddRange appends, so ExceptionCollection holds a single copy only if InitializeAsync
            // runs once. A selection stays null when no exception has the schedule's code.
            ExceptionCollection.AddRange(await _exceptionService.GetAllExceptionsAsync());
            SelectedMorningException = ExceptionCollection.Where(x => x.ExceptionCode == schedule.MorningExceptionCode).FirstOrDefault();
            SelectedEveningException = ExceptionCollection.Where(x => x.ExceptionCode == schedule.EveningExceptionCode).FirstOrDefault();

            // Distances must load before visit types. Example: the saved distance is matched
            // first, then setting SelectedVisitType to a type whose CanSelectDistance is false
            // swaps it for the "Local" entry. In the reverse order the "Local" lookup would find
            // an empty list, and the saved distance would then win.
            await InitializeDistanceCollection();
            await InitializeVisitTypeCollection();
            await InitializeFieldForceCollection();
            await InitializeVisitPurposeCollection();
            await InitializeContactPointCollection();

            // The work-with selections are matched after the list is filled, so the built-in entry
            // is included: a schedule with code "IN" selects Individual.
            await InitializeSeniorAccompaniedAsync();
            SelectedMorningWorkWith = SeniorAccompaniedCollection.Where(x => x.SeniorAccompaniedCode == Schedule.MorningSeniorAccompaniedCode).FirstOrDefault();
            SelectedEveningWorkWith = SeniorAccompaniedCollection.Where(x => x.SeniorAccompaniedCode == Schedule.EveningSeniorAccompaniedCode).FirstOrDefault();
        }

        /// <summary>
        /// Public, and also called by SaveAction. Only non-null selections are copied; a null one
        /// leaves the schedule's stored code or guid as loaded. For example, a saved distance code
        /// with no active match keeps that code on save.
        /// </summary>
        public void UpdateSelectedItems()
        {
            if (SelectedMorningWorkWith != null)
            {
                Schedule.MorningSeniorAccompaniedCode = SelectedMorningWorkWith.SeniorAccompaniedCode;
            }
            if (SelectedEveningWorkWith != null)
            {
                Schedule.EveningSeniorAccompaniedCode = SelectedEveningWorkWith.SeniorAccompaniedCode;
            }
            if (SelectedMorningException != null)
            {
                Schedule.MorningExceptionCode = SelectedMorningException.ExceptionCode;
            }
            if (SelectedEveningException != null)
            {
                Schedule.EveningExceptionCode = SelectedEveningException.ExceptionCode;
            }
            if (SelectedVisitPurpose != null)
            {
                Schedule.VisitPurposeGuid = SelectedVisitPurpose.VisitPurposeGuid;
            }
            // Code and guid are both taken from the same DistanceDto, so they stay paired.
            if (selectedDistance != null)
            {
                Schedule.DistanceCode = SelectedDistance.DistanceCode;
                Schedule.DistanceGuid = SelectedDistance.DistanceGuid;
            }
            if (SelectedVisitType != null)
            {
                Schedule.VisitTypeCode = SelectedVisitType.VisitCode;
            }
            if (MorningSelectedFieldForce != null)
            {
                Schedule.MorningJointFieldForceCode = MorningSelectedFieldForce.FieldForceCode;
            }
            if (EveningSelectedFieldForce != null)
            {
                Schedule.EveningJointFieldForceCode = EveningSelectedFieldForce.FieldForceCode;
            }
        }

        private void MapTabAction(ScheduleMapType mapType)
        {
            // Stored before navigating, so the position reply can be routed to the right pair of
            // coordinates.
            _mapType = mapType;

            Position? position;
            switch (mapType)
            {
                case ScheduleMapType.MorningException:
                    position = schedule.MorningExceptionPosition;
                    break;
                case ScheduleMapType.MorningContactPoint:
                    position = schedule.MorningContactPointPosition;
                    break;
                case ScheduleMapType.EveningException:
                    position = schedule.EveningExceptionPosition;
                    break;
                case ScheduleMapType.EveningContactPoint:
                    position = schedule.EveningContactPointPosition;
                    break;
                default:
                    position = null;
                    break;
            }

            // For a map type not listed above, or a point not set yet, the map page is opened with
            // the default position, which it takes as none.
            _navigationService.NavigateToAsync<MapPositionSelectViewModel>(new object[] { position.GetValueOrDefault() }).ConfigureAwait(false);
        }

        /// <summary>
        /// An async void command handler: callers cannot await it, and the steps below run one
        /// after another on each tap.
        /// </summary>
        private async void SaveAction()
        {
            // The approval question is asked only when the page's level code equals the signed-in
            // user's level code. Answering No, or being at a different level, leaves ApprovalState
            // as it was loaded.
            if (_pageNavigationDetails.LevelCode == _sessionService.CurrentUser.LevelCode)
            {
                if (await _dialogService.ShowMessage("Do you want to send it for approval?", "Request Approval", "Yes", "No", null))
                {
                    Schedule.ApprovalState = ScheduleApprovalState.Pending;
                }
            }

            // Selections are copied before mapping so the entity carries them. UpdatedAt uses the
            // device clock, while CalculatedUpdatedAt comes from the time management service.
            UpdateSelectedItems();
            Schedule.UpdatedAt = DateTime.Now;
            Schedule.CalculatedUpdatedAt = _timeManagementService.GetCalculatedDateTime();

            var scheduleEntity = _mapper.Map<ScheduleEntity>(Schedule);
            // Only a successful update syncs, leaves the page and broadcasts. On failure this
            // method shows nothing, and the page stays open with the edits in place.
            if (await _scheduleRepository.UpdateSchedule(scheduleEntity))
            {
                // The sync is started without await, so navigation does not wait for it. The
                // refresh message is sent only after navigating back has finished.
                SyncAppService.Instance.SyncUpScheduleAsync();
                await _navigationService.NavigateBackAsync();
                MessagingCenter.Send(this, "RefreshCollectionList");
            }
        }

        private void ContactPointTapAction(ContactPointType contactPointType)
        {
            // The type is passed to the selection page. The ContactPointSelected handler reads the
            // type in its reply to choose the morning or evening slot.
            _navigationService.NavigateToAsync<ContactPointSelectionViewModel>(new object[] { contactPointType });
        }

        private void DistanceTapAction()
        {
            // Blocked while the chosen visit type does not allow a distance choice.
            if (!isDistanceEnabled)
            {
                return;
            }

            _navigationService.NavigateToAsync<DistanceSelectionViewModel>();
        }

        public async Task InitializeSeniorAccompaniedAsync()
        {
            // Only active entries belonging to the signed-in user are loaded. The distance, visit
            // type and contact point loads use the same filter.
            var entities = await _seniorAccompaniedRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            var items = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(entities);
            // The Individual entry with code "IN" always comes first, ahead of the repository
            // items. Nothing clears the collection, so each call adds another full copy of the
            // list.
            SeniorAccompaniedCollection.Add(new SeniorAccompaniedDto { SeniorAccompaniedCode = "IN", SeniorAccompaniedName = "Individual" });
            SeniorAccompaniedCollection.AddRange(items);
        }

        private async Task InitializeVisitTypeCollection()
        {
            var entities = await _visitTypeRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            var items = _mapper.Map<IEnumerable<VisitTypeDto>>(entities);
            VisitTypeCollection.Reset(items);
            // Assigning SelectedVisitType runs SelectedVisitTypeChanged, which can replace the
            // distance selected just before.
            SelectedVisitType = VisitTypeCollection.Where(x => x.VisitCode == Schedule.VisitTypeCode).FirstOrDefault();
        }

        private async Task InitializeDistanceCollection()
        {
            var entities = await _distanceRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            var items = _mapper.Map<IEnumerable<DistanceDto>>(entities);
            DistanceCollection.Reset(items);
            SelectedDistance = DistanceCollection.Where(x => x.DistanceCode == Schedule.DistanceCode).FirstOrDefault();
        }

        private async Task InitializeFieldForceCollection()
        {
            // Loads the down-line field force for the current user's level. A null result returns
            // early, leaving the list empty and both joint selections null, so UpdateSelectedItems
            // keeps the stored joint codes.
            var entities = await _fieldForceRepository.GetDownLineFieldForceAsync(_sessionService.CurrentUser.LevelCode);
            if (entities == null)
            {
                return;
            }

            var items = _mapper.Map<IEnumerable<FieldForceDto>>(entities);
            FieldForceCollection.Reset(items);
            MorningSelectedFieldForce = FieldForceCollection.Where(f => f.FieldForceCode == schedule.MorningJointFieldForceCode).FirstOrDefault();
            EveningSelectedFieldForce = FieldForceCollection.Where(f => f.FieldForceCode == schedule.EveningJointFieldForceCode).FirstOrDefault();
        }

        private async Task InitializeVisitPurposeCollection()
        {
            // Unlike the other lists, visit purposes are loaded without an active or user filter,
            // and they are matched by guid rather than by code.
            var entities = await _visitPurposeRepository.GetAllAsync();
            var items = _mapper.Map<IEnumerable<VisitPurposeDto>>(entities);
            VisitPurposeCollection.Reset(items);
            SelectedVisitPurpose = VisitPurposeCollection.Where(x => x.VisitPurposeGuid == Schedule.VisitPurposeGuid).FirstOrDefault();
        }

        private async Task InitializeContactPointCollection()
        {
            // ConfigureAwait(true) resumes on the captured context, as a plain await would.
            var entities = await _contactPointRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId).ConfigureAwait(true);
            var items = _mapper.Map<IEnumerable<ContactPointDto>>(entities);
            // No list is kept here. The two saved guids are resolved to DTO objects on the
            // schedule, and a guid with no active match becomes null.
            Schedule.MorningSelectedContactPoint = items.Where(x => x.ContactPointGuid == Schedule.MorningSelectedContactPointGuid).FirstOrDefault();
            Schedule.EveningSelectedContactPoint = items.Where(x => x.ContactPointGuid == Schedule.EveningSelectedContactPointGuid).FirstOrDefault();
        }

        private void SelectedVisitTypeChanged()
        {
            // A null visit type leaves isDistanceEnabled at its last value.
            if (SelectedVisitType == null)
            {
                return;
            }

            // Example: a visit type with CanSelectDistance false disables the distance tap and
            // forces the "Local" distance. A type with true re-enables the tap and keeps the
            // current distance.
            isDistanceEnabled = SelectedVisitType.CanSelectDistance;
            if (!isDistanceEnabled)
            {
                // string.Equals on two strings compares ordinally, so only an entry whose
                // DistanceFrom is exactly "Local" qualifies. If there is none, the current
                // distance stays.
                var localDistance = DistanceCollection?.FirstOrDefault(d => string.Equals(d.DistanceFrom, "Local"));
                if (localDistance != null)
                {
                    SelectedDistance = localDistance;
                }
            }
        }

        private void InitializeMessagingCenter()
        {
            // The payload is a nullable Position. A null position writes null into both the
            // latitude and the longitude of the target pair.
            MessagingCenter.Subscribe<MapPositionSelectViewModel, Position?>(this, "MapPositionSelected", (obj, position) =>
            {
                switch (_mapType)
                {
                    case ScheduleMapType.MorningException:
                        // Coordinates are stored as text through ToString, which uses the current
                        // culture's number format.
                        Schedule.MorningExceptionLatitude = position?.Latitude.ToString();
                        Schedule.MorningExceptionLongitude = position?.Longitude.ToString();
                        break;
                    case ScheduleMapType.EveningException:
                        Schedule.EveningExceptionLatitude = position?.Latitude.ToString();
                        Schedule.EveningExceptionLongitude = position?.Longitude.ToString();
                        break;
                    case ScheduleMapType.MorningContactPoint:
                        Schedule.MorningContactPointLatitude = position?.Latitude.ToString();
                        Schedule.MorningContactPointLongitude = position?.Longitude.ToString();
                        break;
                    case ScheduleMapType.EveningContactPoint:
                        Schedule.EveningContactPointLatitude = position?.Latitude.ToString();
                        Schedule.EveningContactPointLongitude = position?.Longitude.ToString();
                        break;
                }
                // Raised because only values inside Schedule changed, not the reference itself. It
                // is raised even when _mapType matched no case and nothing was written.
                OnPropertyChanged(nameof(Schedule));
            });

            MessagingCenter.Subscribe<ContactPointSelectionViewModel, (ContactPointType, ContactPointDto)>(this, "ContactPointSelected", (obj, contactPoint) =>
            {
                // Any type other than Morning is treated as evening. Both the DTO and its guid are
                // stored, so UpdateSelectedItems does not need to handle contact points.
                if (contactPoint.Item1 == ContactPointType.Morning)
                {
                    Schedule.MorningSelectedContactPoint = contactPoint.Item2;
                    Schedule.MorningSelectedContactPointGuid = contactPoint.Item2.ContactPointGuid;
                }
                else
                {
                    Schedule.EveningSelectedContactPoint = contactPoint.Item2;
                    Schedule.EveningSelectedContactPointGuid = contactPoint.Item2.ContactPointGuid;
                }
                OnPropertyChanged(nameof(Schedule));
            });

            MessagingCenter.Subscribe<DistanceSelectionViewModel, DistanceDto>(this, "DistanceSelected", (sender, distance) =>
            {
                // Assigned through the property without checking isDistanceEnabled.
                // DistanceTapAction opens the distance page only while that flag is true.
                SelectedDistance = distance;
            });
        }
    }
}
