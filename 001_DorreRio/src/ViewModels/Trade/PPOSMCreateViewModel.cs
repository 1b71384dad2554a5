/*
 * Records a PPOSM visit for a customer. The user picks installation and shelf options and a unit
 * type and captures pre and post photos, and SaveAction stores the PPOSMCreateDto with location
 * and timestamps. The constructor seeds the DTO with a new Guid, the session user's email and the
 * DoctorCode navigation value, and InitializeAsync fills two fixed lists and loads unit types from
 * the type service. After a successful save, the photos are moved into the ImagesUp area, an
 * upload of that file type starts, a sync-up is triggered and the page navigates back.
 */
using AutoMapper;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Dependencies;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace DorreRio.ViewModels.Trade
{
    public class PPOSMCreateViewModel : BaseViewModel
    {
        #region Instance Variables
        private ICommand saveCommand;
        private ICommand capturePictureCommand;
        private ICommand imageViewCommand;
        private PPOSMCreateDto pPOSMCreateDto;
        bool isSaveButtonEnabled = true;
        Location _location;

        readonly IMapper _mapper;
        readonly ISessionService _sessionService;
        readonly IDialogService _dialogService;
        readonly ITPOSMPPOSMTypeService _tPOSMPPOSMTypeService;
        readonly ITradePPOSMCustomerService _tradePPOSMCustomerService;
        readonly GeoLocationService _geoLocationService;
        readonly Dictionary<string, string> _naviationDetail;
        readonly AppTimeManagementService _timeManagementService;
        readonly ICameraService _cameraService;
        #endregion

        #region Public Properties

        public ICommand SaveCommand { [Obsolete] get => saveCommand ?? (saveCommand = new Command(SaveAction)); }
        /// <summary>
        /// Both image commands take a PPOSMImageTypes parameter from the view that says which photo
        /// slot they act on.
        /// </summary>
        public ICommand CapturePictureCommand => capturePictureCommand ?? (capturePictureCommand = new Command<PPOSMImageTypes>(CapturePictureAction));
        public ICommand ImageViewCommand => imageViewCommand ?? (imageViewCommand = new Command<PPOSMImageTypes>(ImageViewAction));

        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        public PPOSMCreateDto PPOSMCreate
        {
            get => pPOSMCreateDto;
            set => SetProperty(ref pPOSMCreateDto, value);
        }

        public ObservableCollectionFast<string> PPOSMInstallationTypeCollection { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<string> PPOSMShelfTypeCollection { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<TPOSMPPOSMTypeDto> PPOSMTypeOfUnit { get; } = new ObservableCollectionFast<TPOSMPPOSMTypeDto>();
        #endregion

        #region Constructor

        public PPOSMCreateViewModel(INavigationService navigationService,
            IMapper mapper,
            ISessionService sessionService,
            IDialogService dialogService,
            ICameraService cameraService,
            ITPOSMPPOSMTypeService tPOSMPPOSMTypeService,
            ITradePPOSMCustomerService tradePPOSMCustomerService,
            GeoLocationService geoLocationService,
            Dictionary<string, string> naviationDetail,
            AppTimeManagementService timeManagementService) : base(navigationService)
        {
            Title = "PPOSM";
            _tPOSMPPOSMTypeService = tPOSMPPOSMTypeService;
            _mapper = mapper;
            _cameraService = cameraService;
            _sessionService = sessionService;
            _geoLocationService = geoLocationService;
            _naviationDetail = naviationDetail;
            _dialogService = dialogService;
            _timeManagementService = timeManagementService;
            _tradePPOSMCustomerService = tradePPOSMCustomerService;
            // The DTO is set through the property so the view is notified. The DoctorCode indexer
            // throws KeyNotFoundException if the key is missing.
            PPOSMCreate = new PPOSMCreateDto() { Guid = Guid.NewGuid(), UserEmail = _sessionService.CurrentUser.EmailAddress, CustomerCode = naviationDetail["DoctorCode"] };
        }

        #endregion

        #region Life Cycle
        /// <summary>
        /// The first two steps complete synchronously; only the unit-type step awaits a service
        /// call.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await InitializePPOSMTypeItemCollectionAsync();
            await InitializePPOSMShelfTypeItemCollectionAsync();
            await InitializePPOSMTypeOfUnitItemCollectionAsync();
        }
        #endregion

        #region Command Actions

        [Obsolete]
        private async void SaveAction(object obj)
        {
            if (!ValidateData())
            {
                return;
            }

            // The button stays disabled until the save finishes or an early return re-enables it,
            // which blocks duplicate submissions.
            IsSaveButtonEnabled = false;

            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                var location = await GetCurrentLocationAsync();

                // If no position arrives within the ten-second timeout, the user may save without
                // a Location; answering No re-enables the button and stops.
                if (location is null)
                {
                    var isContinue = await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No");
                    if (!isContinue)
                    {
                        IsSaveButtonEnabled = true;
                        return;
                    }

                }
                else
                {
                    PPOSMCreate.Location = new LocationCreateDto
                    {
                        Longitude = location.Longitude,
                        Latitude = location.Latitude,
                        IsMockLocation = location.IsFromMockProvider,
                        Address = await _geoLocationService.GetAddressAsync(location)
                    };
                }
            }

            // CustomerName falls back to null when DoctorName is absent. CreatedMobileDateTime is
            // the raw device clock, stored alongside the value from AppTimeManagementService.
            PPOSMCreate.CustomerName = _naviationDetail.GetValueOrDefault("DoctorName");
            PPOSMCreate.CreatedMobileDateTime = DateTime.Now;
            PPOSMCreate.CalculatedCreatedMobileDateTime = _timeManagementService.GetCalculatedDateTime();

            var isSaved = await _tradePPOSMCustomerService.SaveTradePPOSMCustomerReportAsync(PPOSMCreate);

            if (!isSaved)
            {
                await _dialogService.ShowError("Unable to save Reporting Detail", "Error", "Ok", null);
                IsSaveButtonEnabled = true;
                return;
            }

            // Photos are moved only after the record is saved, so a failed save leaves the
            // captured files where the camera service put them. Each image is checked for null
            // because either photo may be skipped.
            if (PPOSMCreate.PreImage != null) { MoveImage(PPOSMCreate.PreImage.ImagePath); }
            if (PPOSMCreate.PostImage != null) { MoveImage(PPOSMCreate.PostImage.ImagePath); }
            // Starts uploading files of the ImagesUp type, which now include the photos just
            // moved.
            new FileManager().UploadFiles(FileType.ImagesUp);
            IsSaveButtonEnabled = true;
            SyncAppService.Instance.TradePPOSMReportSyncUp();
            await _navigationService.NavigateBackAsync();
        }

        private async void CapturePictureAction(PPOSMImageTypes imageType)
        {
            try
            {
                // When no file is returned, nothing is recorded and the existing image for that
                // slot is kept.
                MediaFile capturedFile = await _cameraService.CapturePictureAsync();

                if (capturedFile is null)
                    return;

                var image = new ImageCreateDto
                {
                    ImageName = Path.GetFileName(capturedFile.Path),
                    ImagePath = capturedFile.Path
                };

                // PrimaryImage fills PreImage, and every other value, including SecondaryImage,
                // fills PostImage. Capturing again for a slot replaces its earlier ImageCreateDto.
                if (imageType == PPOSMImageTypes.PrimaryImage)
                    PPOSMCreate.PreImage = image;
                else
                    PPOSMCreate.PostImage = image;
            }
            catch (Exception)
            {
                // Any failure from the camera service is shown to the user instead of escaping the
                // async void handler.
                await _dialogService.ShowError("Unable to capture picture", "Error", "Ok", null);
            }
        }

        private async void ImageViewAction(PPOSMImageTypes imageType)
        {
            // Nothing happens until a unit type is selected. Both image types open that type's
            // FilePath with the system launcher, and any other enum value throws.
            if (PPOSMCreate.tPOSMPPOSMTypeDto != null)
            {
                var baseUrl = PPOSMCreate.tPOSMPPOSMTypeDto.FilePath;
                var filePath = imageType switch
                {
                    PPOSMImageTypes.PrimaryImage      => baseUrl,
                    PPOSMImageTypes.SecondaryImage    => baseUrl,
                    _                                => throw new Exception("Invalid image type"),
                };

                await Launcher.OpenAsync(filePath);
            }
        }

        private Task InitializePPOSMTypeItemCollectionAsync()
        {
            PPOSMInstallationTypeCollection.Reset(new List<string>()
            {
                "Already Installed",
                "New Installation"
            });

            return Task.CompletedTask;
        }

        private Task InitializePPOSMShelfTypeItemCollectionAsync()
        {
            PPOSMShelfTypeCollection.Reset(new List<string>()
            {
                "Company Own",
                "Pharmacy Own",
                "Both"
            });

            return Task.CompletedTask;
        }

        private async Task InitializePPOSMTypeOfUnitItemCollectionAsync()
        {
            // A null result leaves PPOSMTypeOfUnit unchanged, while an empty list resets it to
            // empty.
            var items = await _tPOSMPPOSMTypeService.GetPPOSMList();

            if (items == null)
                return;

            PPOSMTypeOfUnit.Reset(items);
        }

        private bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// Short-circuits so that the location helper is consulted only when geolocation is enabled
        /// in the configuration.
        /// </summary>
        [Obsolete]
        private async Task<bool> IsLocationPolicyValid() => !_sessionService.Configuration.IsGeoLocationEnabled || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

        private async Task<Location> GetCurrentLocationAsync() => await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);

        /// <summary>
        /// Skips null or blank paths; otherwise the platform IFileManager moves the file into the
        /// ImagesUp area that SaveAction passes to UploadFiles.
        /// </summary>
        private void MoveImage(string imagePath)
        {
            if (string.IsNullOrWhiteSpace(imagePath))
                return;

            DependencyService.Get<IFileManager>().MoveFile(imagePath, FileType.ImagesUp);
        }
        #endregion
    }
}
