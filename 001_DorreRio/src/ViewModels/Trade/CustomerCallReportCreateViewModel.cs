/*
 * Drives the visit-status form for a single customer and saves what the user enters as a visit
 * report. The constructor builds the report object up front with a fresh guid, the signed-in
 * user's email and the customer code taken from the navigation dictionary. InitializeAsync then
 * fills the pick lists. The capture command can attach an optional photo. SaveAction checks the
 * location policy, may add a location, stamps names and times, and saves through the trade report
 * service; only after a successful save does it move and upload the photo, start a sync and
 * navigate back.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Enums;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using SQLite;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerCallReportCreateViewModel : BaseViewModel
    {
        #region Private Fileds
        private ICommand saveCommand;
        private ICommand capturePictureCommand;
        private CustomerCallReportCreateDto customerCallReport;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        /// <summary>
        /// Starts true. It is both the bound button state and SaveAction's guard against running
        /// twice, so every path through SaveAction must set it back to true.
        /// </summary>
        private bool isSaveButtonEnabled = true;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly IAnalyticCustomerCallReportService _analyticCustomerCallReportService;
        private readonly IRemarkRepository _remarkRepository;
        private readonly ICameraService _cameraService;
        private readonly GeoLocationService _geoLocationService;
        /// <summary>
        /// The constructor reads the "DoctorCode" key by indexer, so it must be present.
        /// "DoctorName" is read with GetValueOrDefault and may be absent.
        /// </summary>
        private readonly Dictionary<string, string> _navigationDetail;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly ITradeCustomerCallReportService _tradeCustomerCallReportService;
        #endregion

        #region Properties
        /// <summary>
        /// Built once on first read and then reused. Because this property is itself marked
        /// Obsolete, referencing the Obsolete SaveAction here raises no compiler warning.
        /// </summary>
        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        public ICommand CapturePictureCommand => capturePictureCommand
            ?? (capturePictureCommand = new Command(CapturePictureAction));

        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; }
            = new ObservableCollectionFast<SeniorAccompaniedDto>();

        public ObservableCollectionFast<RemarkDto> RemarkItemCollection { get; }
            = new ObservableCollectionFast<RemarkDto>();
        /// <summary>
        /// Holds the member names of the OrderRejectReason enum as plain strings, not enum values.
        /// </summary>
        public ObservableCollectionFast<string> OrderRejectReasonCollection { get; }
            = new ObservableCollectionFast<string>();

        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        public CustomerCallReportCreateDto CustomerCallReport
        {
            get => customerCallReport;
            set => SetProperty(ref customerCallReport, value);
        }
        #endregion

        #region Constructor
        [SuppressMessage("ReSharper", "StyleCop.SA1201")]
        [SuppressMessage("ReSharper", "StyleCop.SA1202")]
        public CustomerCallReportCreateViewModel(INavigationService navigationService,
            ISeniorAccompaniedRepository seniorAccompaniedRepository, IMapper mapper,
            ISessionService sessionService, IDialogService dialogService,
            IAnalyticCustomerCallReportService analyticCustomerCallReportService,
            IRemarkRepository remarkRepository, ICameraService cameraService, GeoLocationService geoLocationService,
            Dictionary<string, string> navigationDetail, AppTimeManagementService timeManagementService,
            ITradeCustomerCallReportService tradeCustomerCallReportService)
            : base(navigationService)
        {
            Title = "Visit Status";
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
            _sessionService = sessionService;
            _geoLocationService = geoLocationService;
            _dialogService = dialogService;
            _analyticCustomerCallReportService = analyticCustomerCallReportService;
            _remarkRepository = remarkRepository;
            _cameraService = cameraService;
            _navigationDetail = navigationDetail;
            _timeManagementService = timeManagementService;
            _tradeCustomerCallReportService = tradeCustomerCallReportService;

            // Throws KeyNotFoundException if "DoctorCode" is missing from the dictionary.
            // CurrentUser must be set before this view model is built.
            CustomerCallReport = new CustomerCallReportCreateDto
            {
                CustomerCallReportCreateGuid = Guid.NewGuid(),
                AppUserEmail = _sessionService.CurrentUser.EmailAddress,
                CustomerCode = navigationDetail["DoctorCode"],
            };
        }
        #endregion

        #region Overridden Methods
        /// <inheritdoc />
        public override async Task InitializeAsync()
        {
            // Runs the three loaders one after another. Each one replaces its whole collection
            // through Reset, so calling InitializeAsync again reloads rather than appends.
            await InitializeOrderStatusCollectionAsync();
            await InitializeSeniorAccompaniedCollectionAsync();
            await InitializeRemarkItemCollectionAsync();
        }
        #endregion

        #region Event Handlers
        [Obsolete]
        private async void SaveAction(object obj)
        {
            // The command is async void and hands control back at its first await, so a second tap
            // can arrive while a save is still running. This check drops that tap.
            if (!IsSaveButtonEnabled)
            {
                return;
            }

            if (!ValidateData())
            {
                return;
            }

            // The button is disabled before the first await, so the guard above catches repeat
            // taps. Each early return below sets it back to true.
            IsSaveButtonEnabled = false;

            // With geolocation turned off in the configuration this check always passes. Otherwise
            // the helper must report location as enabled and allowed.
            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                var currentLocation = await GetCurrentLocationAsync().ConfigureAwait(true);
                if (currentLocation is null)
                {
                    // Choosing "Yes" goes on with Location left unset. Choosing "No" aborts and
                    // re-enables the button.
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?",
                            "Error", "Yes", "No").ConfigureAwait(true))
                    {
                        IsSaveButtonEnabled = true;
                        return;
                    }
                }
                else
                {
                    // The reverse-geocoded address is awaited inside the initializer, so Location
                    // is assigned only after that lookup finishes.
                    CustomerCallReport.Location = new LocationCreateDto
                    {
                        IsMockLocation = currentLocation.IsFromMockProvider,
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude,
                        Address = await _geoLocationService.GetAddressAsync(currentLocation)
                    };
                }
            }

            // Yields null when the dictionary has no "DoctorName" key.
            CustomerCallReport.CustomerName = _navigationDetail.GetValueOrDefault("DoctorName");
            // Two separate stamps: the raw device clock, and the value computed by the time
            // management service.
            CustomerCallReport.CreatedAt = DateTime.Now;
            CustomerCallReport.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();
            var isDataSaved = await _tradeCustomerCallReportService.SaveTradeCustomerCallReportAsync(CustomerCallReport);

            // On failure the page stays open with its data, so the user can tap Save again.
            if (!isDataSaved)
            {
                IsSaveButtonEnabled = true;
                await _dialogService.ShowError("Unable to save Reporting Detail", "Error", "Ok");
                return;
            }

            // The photo file is moved into the ImagesUp area only after the report is stored. An
            // upload of that file type is then started and is not awaited.
            if (CustomerCallReport.Image != null)
            {
                DependencyService.Get<IFileManager>().MoveFile(CustomerCallReport.Image.ImagePath, FileType.ImagesUp);
                var fileManager = new FileManager();
                fileManager.UploadFiles(FileType.ImagesUp);
            }

            // Starts the visit-report sync without awaiting it, then re-enables the button before
            // leaving the page.
            SyncAppService.Instance.TradeVisitReportSyncUp();
            IsSaveButtonEnabled = true;
            await _navigationService.NavigateBackAsync();
        }

        /// <summary>
        /// If the camera returns null (for example, the user cancelled), any earlier image stays
        /// attached. A new capture replaces it. Exceptions become an error dialog instead of
        /// escaping the async void method.
        /// </summary>
        private async void CapturePictureAction()
        {
            try
            {
                var capturedImage = await _cameraService.CapturePictureAsync();

                if (capturedImage is null)
                {
                    return;
                }

                CustomerCallReport.Image = new ImageCreateDto
                {
                    ImageName = Path.GetFileName(capturedImage.Path),
                    ImagePath = capturedImage.Path
                };
            }
            catch (Exception e)
            {
                await _dialogService.ShowError("Unable to capture picture", "Error", "Ok");
            }
        }
        #endregion

        #region Methods
        private Task InitializeOrderStatusCollectionAsync()
        {
            // Enum.GetNames returns the names sorted by their underlying values.
            var reasons = Enum.GetNames(typeof(OrderRejectReason));
            OrderRejectReasonCollection.Reset(reasons);
            return Task.CompletedTask;
        }

        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            // Loads only active records that belong to the current user, then maps them to DTOs.
            var seniorEntities = await _seniorAccompaniedRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            var seniorDtos = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(seniorEntities);
            SeniorAccompaniedCollection.Reset(seniorDtos);
        }

        private async Task InitializeRemarkItemCollectionAsync()
        {
            // Uses the same filter as the senior list: current user and active only.
            var remarks = await _remarkRepository.GetWhereAsync(x => x.AppUserId == _sessionService.CurrentUser.AppUserId && x.IsActive == true);
            var remarkDtos = _mapper.Map<IEnumerable<RemarkDto>>(remarks);
            RemarkItemCollection.Reset(remarkDtos);
        }

        /// <summary>
        /// Returns true for any state, so validation never stops a save.
        /// </summary>
        private bool ValidateData()
            => true;

        /// <summary>
        /// Short-circuits: when geolocation is off, the helper is not called at all.
        /// </summary>
        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        => !_sessionService.Configuration.IsGeoLocationEnabled
        || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

        /// <summary>
        /// Waits at most 10 seconds. A null result is handled by SaveAction's prompt.
        /// </summary>
        private async Task<Location> GetCurrentLocationAsync()
            => await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        #endregion
    }
}
