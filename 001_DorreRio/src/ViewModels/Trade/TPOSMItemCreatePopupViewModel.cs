/*
 * Backs a popup for entering one TPOSM placement: a photo, feedback and quantity are collected
 * into the shared CreateTPOSMDto, which is handed to DismissPopup on back or after saving. Saving
 * runs in a fixed order. First the customer report header keyed by the navigation "Guid" is stored
 * if absent. Then a product row pointing at that header is stored, the captured photo is moved to
 * the upload folder and uploaded, and a TPOSM sync is started. The navigation dictionary also
 * supplies the product and customer codes, and the geolocation setting read at construction
 * decides whether the header needs a location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using DorreRio.Models.Dtos.Trade;
using Xamarin.Forms;
using DorreRio.Dependencies;

namespace DorreRio.ViewModels.Trade
{
    public class TPOSMItemCreatePopupViewModel : PopupBaseViewModel
    {
        #region Attribute

        private readonly Dictionary<string, string> _navigationDetail;
        private CreateTPOSMDto tposmDto;
        private ImageSource imageSource;
        private readonly ICameraService _cameraService;
        private readonly ITradeTPOSMReportService _tradeTPOSMReportService;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly GeoLocationService _locationService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Read once in the constructor, so a later configuration change does not affect this
        /// popup.
        /// </summary>
        private readonly bool isLocEnabled;

        private ICommand _addPictureCommand;
        private ICommand _instructionClicked;

        #region Command Attribute

        private ICommand backCommand;
        private ICommand saveCommand;

        #endregion

        #endregion

        #region Property

        public CreateTPOSMDto TposmDto
        {
            get => tposmDto;
            set => SetProperty(ref tposmDto, value);
        }

        public ImageSource ImageSource
        {
            get => imageSource;
            set => SetProperty(ref imageSource, value);
        }

        public ICommand AddPictureCommand => _addPictureCommand ??= new Command(AddPictureAction);

        public ICommand InstructionClicked => _instructionClicked ??= new Command(InstructionAction);

        #endregion

        #region Command Property

        public ICommand BackCommand => backCommand ??= new Command(BackAction);

        [Obsolete]
        public ICommand SaveCommand => saveCommand ??= new Command(SaveAction);

        #endregion

        #region Constructor

        public TPOSMItemCreatePopupViewModel(
            Dictionary<string, string> navigationDetail,
            CreateTPOSMDto tposmDto,
            ICameraService cameraService,
            ITradeTPOSMReportService tradeTPOSMReportService,
            ISessionService sessionService,
            AppTimeManagementService timeManagementService,
            GeoLocationService locationService,
            IDialogService dialogService)
        {
            _navigationDetail = navigationDetail;
            TposmDto = tposmDto;
            _cameraService = cameraService;
            _tradeTPOSMReportService = tradeTPOSMReportService;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
            _locationService = locationService;
            _dialogService = dialogService;
            isLocEnabled = _sessionService.Configuration.IsGeoLocationEnabled;
            Title = "TPOSM";
        }

        public override Task InitializeAsync() => Task.CompletedTask;

        #endregion

        #region Utility

        /// <summary>
        /// Any exception from the camera is swallowed, and a null file leaves both the preview and
        /// the dto unchanged.
        /// </summary>
        private async void AddPictureAction()
        {
            try
            {
                MediaFile mediaFile = await _cameraService.CapturePictureAsync().ConfigureAwait(true);

                if (mediaFile is null)
                    return;

                // The factory reopens the media file's stream each time the image source asks for
                // it.
                ImageSource = ImageSource.FromStream(() => mediaFile.GetStream());
                // Kept on the dto so SaveProductAsync can derive the image name and move the file.
                TposmDto.MediaFile = mediaFile;
            }
            catch (Exception)
            {
            }
        }

        private async void InstructionAction()
        {
            await Launcher.OpenAsync(TposmDto.PlacementType.FilePath);
        }

        private void BackAction()
        {
            DismissPopup(TposmDto);
        }

        [Obsolete]
        private async void SaveAction()
        {
            // Only null or empty feedback is rejected; whitespace-only text passes.
            if (string.IsNullOrEmpty(TposmDto.Feedback))
            {
                await _dialogService.ShowMessage("Feedback cannot be left blank", "Validation Error").ConfigureAwait(true);
                return;
            }
            // A missing key gives null and Guid.Parse throws, as it does for any text that is not
            // a Guid.
            Guid customerSelectionGuid = Guid.Parse(_navigationDetail.GetValueOrDefault("Guid"));

            // The header is looked up first so that an existing header is not written again when
            // further products are added for the same selection.
            bool isReportGuidExist = await _tradeTPOSMReportService.GetTradeTPOSMCustomerReportGuidAsync(customerSelectionGuid) != null;

            // SaveCutomerReportAsync can return early on a location refusal without saving the
            // header; in that case nothing is saved and the popup stays open.
            if (isReportGuidExist is false) await SaveCutomerReportAsync(customerSelectionGuid).ConfigureAwait(true);
            if (isReportGuidExist is false && await _tradeTPOSMReportService.GetTradeTPOSMCustomerReportGuidAsync(customerSelectionGuid).ConfigureAwait(true) == null)
                return;
            // The product row is saved against the same Guid used for the header, and sync-up is
            // triggered after it.
            await SaveProductAsync(customerSelectionGuid).ConfigureAwait(true);
            SyncAppService.Instance.TradeTPOSMReportSyncUp();

            DismissPopup(TposmDto);
        }

        /// <summary>
        /// Each call creates a new row Guid, so saving twice makes two product rows. A null
        /// quantity is stored as 0, and only the photo's file name is kept, not its full path.
        /// </summary>
        private async Task SaveProductAsync(Guid customerSelectionGuid)
        {
            await _tradeTPOSMReportService.SaveTradeTPOSMCustomerProductReportAsync(new SaveTPOSMCustomerProductRequest
            {
                Guid = Guid.NewGuid(),
                TypeOfUnitGuid = TposmDto.PlacementType.Guid,
                TPOSMReportGuid = customerSelectionGuid,
                Feedback = TposmDto.Feedback,
                Quantity = TposmDto.Quantity.GetValueOrDefault(),
                CreatedMobileDatetime = DateTime.Now,
                CalculatedCreatedMobileDatetime = _timeManagementService.GetCalculatedDateTime(),
                ProductCode = _navigationDetail.GetValueOrDefault("ProductCode"),
                ImageName = TposmDto.MediaFile != null ? Path.GetFileName(TposmDto.MediaFile.Path) : string.Empty
            }).ConfigureAwait(true);

            // The image is moved only after the row is saved. MoveImage skips blank paths, but the
            // ImagesUp upload still runs whenever a media file is set.
            if (TposmDto.MediaFile != null)
            {
                MoveImage(TposmDto.MediaFile.Path);
                new FileManager().UploadFiles(FileType.ImagesUp);
            }
        }

        [Obsolete]
        private async Task SaveCutomerReportAsync(Guid customerSelectionGuid)
        {
            if (isLocEnabled && !await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed().ConfigureAwait(true))
                return;

            Location currentLocation = null;

            if (isLocEnabled)
            {
                // Waits up to 10 seconds for a position; a null result triggers the prompt below.
                currentLocation = await _locationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(true);

                if (currentLocation is null)
                {
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No").ConfigureAwait(true))
                        return;
                }
            }

            // The header takes customerSelectionGuid as its own Guid, which is what the lookup in
            // SaveAction queries and what SaveProductAsync uses as TPOSMReportGuid.
            await _tradeTPOSMReportService.SaveTradeTPOSMCustomerReportAsync(new SaveTPOSMCustomerRequest
            {
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                Guid = customerSelectionGuid,
                CreatedMobileDatetime = DateTime.Now,
                CalculatedCreatedMobileDatetime = _timeManagementService.GetCalculatedDateTime(),
                CustomerCode = _navigationDetail.GetValueOrDefault("DoctorCode"),
                CustomerName = _navigationDetail.GetValueOrDefault("DoctorName"),
                IsMockLocation = currentLocation?.IsFromMockProvider,
                Latitude = currentLocation?.Latitude,
                Longitude = currentLocation?.Longitude
            }).ConfigureAwait(true);
        }

        private void MoveImage(string imagePath)
        {
            if (string.IsNullOrWhiteSpace(imagePath))
                return;

            DependencyService.Get<IFileManager>().MoveFile(imagePath, FileType.ImagesUp);
        }

        #endregion
    }
}
