/*
 * Collects a feedback form for a chemist visit, checks it, fills it with location, order status,
 * visit and user data, stores it locally and then tries an upload. InitializeAsync starts loading
 * the reject-reason names from the OrderRejectReason enum and the senior-accompanied list from its
 * repository. The view's status choice runs OrderStatusChangedCommand, which parses
 * SelectedOrderStatus into currentOrderStatus. Validation and saving read that parsed value, not
 * the string. SaveCommand validates the form, runs a chain of setters that each write part of the
 * shared FMCG DTO, inserts the record, tries a sync when online and navigates back.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppMap = DorreRio.Entities.FMCGEntity;

namespace DorreRio.ViewModels
{
    public class FMCGViewModel : BaseViewModel
    {
        private readonly AppTimeManagementService _timeManagementService;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly IFMCGRepository _fMCGRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IMapper _mapper;
        private readonly ICameraService _cameraService;
        private readonly NavigationData _navigationData;

        private string selectedOrderStatus;
        public string SelectedOrderStatus
        {
            get => selectedOrderStatus;
            set => SetProperty(ref selectedOrderStatus, value);
        }

        private FMCGDto fMCG = new FMCGDto();
        public FMCGDto FMCG
        {
            get => fMCG;
            set => SetProperty(ref fMCG, value);
        }

        public ObservableCollectionFast<string> OrderRejectReasonCollection { get; } = new ObservableCollectionFast<string>();

        private bool showRejectReasonPicker;
        public bool ShowRejectReasonPicker
        {
            get => showRejectReasonPicker;
            set => SetProperty(ref showRejectReasonPicker, value);
        }

        private string selectedOrderRejectReason;
        public string SelectedOrderRejectReason
        {
            get => selectedOrderRejectReason;
            set => SetProperty(ref selectedOrderRejectReason, value);
        }

        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; } = new ObservableCollectionFast<SeniorAccompaniedDto>();

        private SeniorAccompaniedDto selectedSeniorAccompanied;
        public SeniorAccompaniedDto SelectedSeniorAccompanied
        {
            get => selectedSeniorAccompanied;
            set => SetProperty(ref selectedSeniorAccompanied, value);
        }

        private ICommand orderStatusChangedCommand;
        public ICommand OrderStatusChangedCommand => orderStatusChangedCommand ??
            (orderStatusChangedCommand = new Command<bool>(OrderStatusChangedAction));

        private ICommand backCommand;
        public ICommand BackCommand => backCommand ??
            (backCommand = new Command(BackAction));

        private ICommand saveCommand;
        [Obsolete]
        public ICommand SaveCommand => saveCommand ??
            (saveCommand = new Command(SaveAction));

        /// <summary>
        /// Parsed form of SelectedOrderStatus. It stays null until OrderStatusChangedAction runs,
        /// so the reject-reason check and the saved OrderStatus depend on that command having
        /// fired.
        /// </summary>
        private OrderStatus? currentOrderStatus;

        public FMCGViewModel(NavigationData navigationData,
            AppTimeManagementService timeManagementService,
            ISessionService sessionService,
            IDialogService dialogService,
            IFMCGRepository fMCGRepository,
            ISeniorAccompaniedRepository seniorAccompaniedRepository,
            IMapper mapper,
            INavigationService navigationService) : base(navigationService)
        {
            Title = "FMCG Form";
            _navigationData = navigationData;
            _timeManagementService = timeManagementService;
            _sessionService = sessionService;
            _dialogService = dialogService;
            _fMCGRepository = fMCGRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
        }

        /// <summary>
        /// Both loaders start without being awaited, so this returns before the senior-accompanied
        /// list arrives; that collection fills in once the repository call completes.
        /// </summary>
        public override Task InitializeAsync()
        {
            InitializeOrderStatusCollectionAsync();
            InitializeSeniorAccompaniedCollectionAsync();

            return Task.CompletedTask;
        }

        /// <summary>
        /// isChecked is ignored. The status comes from SelectedOrderStatus, which must hold an
        /// OrderStatus member name for Enum.Parse: "Rejected" shows the reject-reason picker and
        /// any other name hides it.
        /// </summary>
        private void OrderStatusChangedAction(bool isChecked)
        {
            currentOrderStatus = (OrderStatus)Enum.Parse(typeof(OrderStatus), SelectedOrderStatus);
            ShowRejectReasonPicker = currentOrderStatus == OrderStatus.Rejected;
        }

        private async void BackAction()
        {
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The setters run before SaveAsync because the mapper copies the DTO as it stands at that
        /// point. A failed validation returns after its own dialog, a missing location permission
        /// shows the permission message, and any other exception, storage errors included, shows
        /// the generic error and does not navigate back.
        /// </summary>
        [Obsolete]
        private async void SaveAction()
        {
            try
            {
                if (!ValidateData())
                {
                    return;
                }

                SetSelectedSeniorAccompanied();
                SetLocation(await FetchLocationAsync());
                SetOrderStatusAndRejectReason();
                SetNavigationData();
                SetAdditionalData();

                await SaveAsync();
                // The upload it starts is not awaited, so navigating back does not wait for it.
                SyncDataAsync();
                await _navigationService.NavigateBackAsync().ConfigureAwait(false);
            }
            catch (PermissionRequiredException<Permissions.LocationWhenInUse>)
            {
                await _dialogService.ShowMessageBox("Location permission is required to proceed.", "Permission error");
            }
            catch (Exception)
            {
                await _dialogService.ShowMessageBox("Unexpected error occured please try again, if error persist then contact the support team at support@helpdesk.example", "Unexpected error");
            }
        }

        /// <summary>
        /// Loads each OrderRejectReason member name as a string, which
        /// SetOrderStatusAndRejectReason later parses back into the enum.
        /// </summary>
        private Task InitializeOrderStatusCollectionAsync()
        {
            var orderRejectReasons = Enum.GetNames(typeof(OrderRejectReason));
            OrderRejectReasonCollection.Reset(orderRejectReasons);

            return Task.CompletedTask;
        }

        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            var list = await _seniorAccompaniedRepository.GetAllAsync();
            var mapped = _mapper.Map<System.Collections.Generic.IEnumerable<SeniorAccompaniedDto>>(list);
            SeniorAccompaniedCollection.Reset(mapped);
        }

        /// <summary>
        /// Collects every failing rule before showing a single dialog with the messages joined by
        /// newlines. For example, no status and blank feedback give two lines. Feedback made only
        /// of whitespace also fails.
        /// </summary>
        private bool ValidateData()
        {
            var message = new System.Collections.Generic.List<string>();

            if (SelectedOrderStatus == null)
            {
                message.Add("Order status can't be null");
            }

            // Because this uses the parsed status, a reject reason is required only when the last
            // status change parsed to Rejected.
            if (currentOrderStatus == OrderStatus.Rejected && SelectedOrderRejectReason == null)
            {
                message.Add("Reject reason can't be null");
            }

            if (string.IsNullOrWhiteSpace(FMCG.Feedback))
            {
                message.Add("Feedback can't be null");
            }

            if (message.Any())
            {
                _dialogService.ShowError(string.Join(Environment.NewLine, message), "Validation failed", "Ok", null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// With no selection, SeniorAccompaniedId keeps whatever the DTO already held.
        /// </summary>
        private void SetSelectedSeniorAccompanied()
        {
            if (selectedSeniorAccompanied != null)
            {
                FMCG.SeniorAccompaniedId = selectedSeniorAccompanied.SeniorAccompaniedCode;
            }
        }

        /// <summary>
        /// Returns null when geolocation is off in the session configuration, which SetLocation
        /// treats as no position. If geolocation is on but location is unavailable or not allowed,
        /// the exception thrown here is caught by SaveAction.
        /// </summary>
        [Obsolete]
        private async Task<Location> FetchLocationAsync()
        {
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return null;
            }

            if (!await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {
                throw new PermissionRequiredException<Permissions.LocationWhenInUse>();
            }

            return await new GeoLocationHelper(100).GetPositionAsync(default(TimeSpan));
        }

        /// <summary>
        /// A null position stores null coordinates and IsMockLocation false. Otherwise the
        /// coordinates are stored as strings formatted with the current culture.
        /// </summary>
        private void SetLocation(Location position)
        {
            // Nullable setter
            FMCG.Latitude = position?.Latitude.ToString() ?? null;
            FMCG.Longitude = position?.Longitude.ToString() ?? null;
            FMCG.IsMockLocation = position?.IsFromMockProvider == true;
        }

        /// <summary>
        /// OrderStatus is always copied. The reason is parsed only for a Rejected status and
        /// cleared for other statuses, while a null selection leaves the DTO's existing reason
        /// untouched.
        /// </summary>
        private void SetOrderStatusAndRejectReason()
        {
            FMCG.OrderStatus = currentOrderStatus;
            if (SelectedOrderRejectReason == null)
            {
                return;
            }

            FMCG.OrderRejectReason = currentOrderStatus == OrderStatus.Rejected
                ? (OrderRejectReason?)Enum.Parse(typeof(OrderRejectReason), SelectedOrderRejectReason)
                : null;
        }

        /// <summary>
        /// The chemist fields come from the navigation data's doctor fields, and the email and
        /// level code come from the session's current user.
        /// </summary>
        private void SetNavigationData()
        {
            FMCG.ChemistCode = _navigationData.DoctorCode;
            FMCG.ChemistName = _navigationData.DoctorName;
            FMCG.EmailAddress = _sessionService.CurrentUser.EmailAddress;
            FMCG.LevelCode = _sessionService.CurrentUser.LevelCode;
        }

        /// <summary>
        /// Each save gets a fresh Guid. CreatedAt uses the device's local clock, while
        /// CalculatedCreatedAt comes from the time management service.
        /// </summary>
        private void SetAdditionalData()
        {
            FMCG.Uuid = Guid.NewGuid();
            FMCG.CreatedAt = DateTime.Now;
            FMCG.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();
        }

        private async Task SaveAsync()
        {
            var FMCGEntity = _mapper.Map<AppMap>(FMCG);
            await _fMCGRepository.AddAsync(FMCGEntity);
        }

        /// <summary>
        /// Skips the upload when there is no internet access. When online, SyncFMCGUpAsync is
        /// started without being awaited, and any exception thrown while starting it is swallowed,
        /// so a saved record still leads to navigation back. The returned task is always already
        /// complete.
        /// </summary>
        private Task SyncDataAsync()
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    return Task.CompletedTask;
                }

                SyncAppService.Instance.SyncFMCGUpAsync(false);
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
    }
}
