/*
 * Shows the doctors on one schedule, grouped into sections by schedule detail type, and lets the
 * user view a doctor's morning and evening coordinates on a map or open a selection screen to
 * change the list. The constructor fills the header texts from the query and session, and
 * InitializeAsync then loads the doctors from the repository before subscribing to updates. When
 * the selection screen sends back a new list through MessagingCenter, the list is regrouped and
 * the morning and evening counts are sent on under the same message name. The initial load and the
 * updates share one grouping method, so both give the same section order.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using MapItemInfo = DorreRio.Models.Dtos.MapMarkerDetailDto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.ViewModels.Schedule
{
    public class ScheduleDoctorViewModel : BaseViewModel
    {
        private bool isMapEnabled;
        private string listTitle;
        private int itemCount;
        private string fieldForceEmailDisplay;
        private string scheduleDateDisplay;
        private ICommand mapClickedCommand;
        private ICommand doctorModifyCommand;
        /// <summary>
        /// Identifies the schedule; it drives the load, the header texts, the selection query and
        /// the counts message.
        /// </summary>
        private readonly ScheduleQuery _scheduleQuery;
        private readonly bool _allowEdit;
        private readonly IMapper _mapper;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly ISessionService _sessionService;

        public bool IsMapEnabled
        {
            get { return isMapEnabled; }
            set { SetProperty(ref isMapEnabled, value); }
        }

        public string ListTitle
        {
            get { return listTitle; }
            set { SetProperty(ref listTitle, value); }
        }

        public int ItemCount
        {
            get { return itemCount; }
            set { SetProperty(ref itemCount, value); }
        }

        public string FieldForceEmailDisplay
        {
            get { return fieldForceEmailDisplay; }
            set { SetProperty(ref fieldForceEmailDisplay, value); }
        }

        public string ScheduleDateDisplay
        {
            get { return scheduleDateDisplay; }
            set { SetProperty(ref scheduleDateDisplay, value); }
        }

        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand MapClickedCommand
            => mapClickedCommand ??
               (mapClickedCommand = new Command<ScheduleDoctorQueryResult>(MapClickedAction));

        public ICommand DoctorModifyClickedCommand
            => doctorModifyCommand ??
               (doctorModifyCommand = new Command(DoctorModifyClickedAction));

        public GroupableObservableCollection<ScheduleDoctorQueryResult> DoctorCollection { get; } = new GroupableObservableCollection<ScheduleDoctorQueryResult>();

        public ScheduleDoctorViewModel(ScheduleQuery scheduleQuery, bool allowEdit, IMapper mapper, IScheduleRepository scheduleRepository, INavigationService navigationService, ISessionService sessionService) : base(navigationService)
        {
            _scheduleQuery = scheduleQuery;
            _allowEdit = allowEdit;
            _mapper = mapper;
            _scheduleRepository = scheduleRepository;
            _sessionService = sessionService;

            // Both titles get the configured doctor label with an "s" appended, so "Doctor"
            // becomes "Doctors".
            Title = ListTitle = $"{_sessionService.NamingScheme.Doctor}s";
            FieldForceEmailDisplay = _scheduleQuery.FieldForceEmailAddress;
            // A date of 5 March with schedule number 2 gives "05 March (#2)"; the month name
            // follows the current culture.
            ScheduleDateDisplay = $"{_scheduleQuery.ScheduleDate:dd MMMM} (#{_scheduleQuery.ScheduleNo})";
            IsMapEnabled = _sessionService.Configuration.IsScheduleMapEnabled;
        }

        public override async Task InitializeAsync()
        {
            // Subscribing only after the load finishes means an update that arrives later replaces
            // the loaded list instead of being overwritten by it.
            await InitializeDoctorCollection().ConfigureAwait(true);

            InitializeMessagingCenter();
        }

        private void MapClickedAction(ScheduleDoctorQueryResult doctor)
        {
            var items = new List<MapItemInfo>();

            // A pin is added only when both coordinates of that session are present; a session
            // with only its latitude or only its longitude gets no pin.
            if (doctor.MorningLatitude != null && doctor.MorningLongitude != null)
                items.Add(new MapItemInfo
                {
                    Title = doctor.DoctorCode + ", " + doctor.DoctorName + " (Morning)",
                    Position = new Position(doctor.MorningLatitude!.Value, doctor.MorningLongitude!.Value)
                });

            if (doctor.EveningLatitude != null && doctor.EveningLongitude != null)
                items.Add(new MapItemInfo
                {
                    Title = doctor.DoctorCode + ", " + doctor.DoctorName + " (Evening)",
                    Position = new Position(doctor.EveningLatitude.Value, doctor.EveningLongitude.Value)
                });

            // With no usable coordinates at all, the tap does nothing.
            if (!items.Any()) 
                return;

            _navigationService.NavigateToAsync<MapPositionSelectViewModel>(items);
        }

        private void DoctorModifyClickedAction()
        {
            // When editing is not allowed, the command returns without doing anything.
            if (!_allowEdit)
                return;

            // AssignedDoctorCode flattens the codes from every group, so the selection screen
            // receives every doctor already on the schedule.
            var queryDto = new ScheduleDoctorSelectionQuery()
            {
                AssignedDoctorCode = DoctorCollection
                    .SelectMany(d => d.Select(x => x.DoctorCode)),
                FieldForceEmail = _scheduleQuery.FieldForceEmailAddress,
                ScheduleNo = _scheduleQuery.ScheduleNo,
                ScheduleDate = _scheduleQuery.ScheduleDate,
                FieldForceLevelCode = _scheduleQuery.FieldForceLevelCode,
                ScheduleLogId = _scheduleQuery.ScheduleLogId
            };

            _navigationService.NavigateToAsync<ScheduleDoctorSelectionViewModel>(queryDto);
        }

        private async Task InitializeDoctorCollection()
        {
            var docList = await _scheduleRepository.GetDoctorListByScheduleQuery(_scheduleQuery).ConfigureAwait(true);

            // The grouping task is already completed, so this await continues at once.
            var collection = await GroupByScheduleApprovalStateAsync(docList);

            DoctorCollection.Reset(collection);
            // ItemCount counts the doctors across all groups, not the number of groups.
            ItemCount = docList.Count();
        }

        private Task<GroupableObservableCollection<ScheduleDoctorQueryResult>> GroupByScheduleApprovalStateAsync(
            IEnumerable<ScheduleDoctorQueryResult> doctors)
        {
            // Doctors are grouped by ScheduleDetailType, and the type name serves as both the
            // heading and the key. Each group is sorted by doctor name, and the groups are sorted
            // by heading in descending string order. For example, "Morning" comes before "Evening"
            // because 'M' sorts after 'E'. All of this work runs synchronously before the result
            // is wrapped in a task.
            return Task.FromResult(new GroupableObservableCollection<ScheduleDoctorQueryResult>(doctors
                .GroupBy(d => d.ScheduleDetailType, (detailType, subList) => new GroupableCollection<ScheduleDoctorQueryResult>(detailType.ToString(), detailType.ToString(), subList.OrderBy(x => x.DoctorName)))
                .OrderByDescending(x => x.Heading)));
        }

        private void InitializeMessagingCenter()
        {
            // Removing any earlier subscription first keeps repeated initialisation from
            // registering the handler twice.
            MessagingCenter.Unsubscribe<ScheduleDoctorSelectionViewModel, List<ScheduleDoctorQueryResult>>(this, "ScheduleDoctorUpdated");

            MessagingCenter.Subscribe<ScheduleDoctorSelectionViewModel, List<ScheduleDoctorQueryResult>>(this, "ScheduleDoctorUpdated",
                async (s, doctors) =>
                {
                    // A null list empties the screen and sets the count to zero, and no counts
                    // message is sent.
                    if (doctors == null)
                    {
                        DoctorCollection.Clear();
                        ItemCount = 0;
                        return;
                    }

                    var collection = await GroupByScheduleApprovalStateAsync(doctors).ConfigureAwait(true);

                    DoctorCollection.Reset(collection);
                    ItemCount = doctors.Count;

                    // Only the Morning and Evening types are counted, so a doctor of any other
                    // detail type is shown and included in ItemCount but appears in neither count.
                    var counts = new ScheduleDoctorCountDto()
                    {
                        ScheduleLogId = _scheduleQuery.ScheduleLogId,
                        MorningDoctorCount = doctors.Count(x => x.ScheduleDetailType == ScheduleDetailType.Morning),
                        EveningDoctorCount = doctors.Count(x => x.ScheduleDetailType == ScheduleDetailType.Evening)
                    };

                    // This message uses the same name, but its sender type is
                    // ScheduleDoctorViewModel and its payload is ScheduleDoctorCountDto. It
                    // therefore never reaches the subscription above, which listens for
                    // ScheduleDoctorSelectionViewModel senders with a list payload.
                    MessagingCenter.Send(this, "ScheduleDoctorUpdated", counts);
                });
        }

        private bool IsGeoCoordinatesValid(string lat, string lng) => !string.IsNullOrWhiteSpace(lat) &&
                                                                     !string.IsNullOrWhiteSpace(lng) &&
                                                                     double.TryParse(lat, out _) &&
                                                                     double.TryParse(lng, out _);
    }
}
