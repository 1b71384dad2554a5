/*
 * Records a chemist exception: feedback, an optional accompanying senior, an optional photo and,
 * when enabled, the device location. The senior list loads from the repository at initialization,
 * and the camera command keeps the path and type of the last captured photo in fields until save.
 * SaveAction then fills the ChemistExceptionDto step by step, stores it as an entity, tries an
 * upload when online and navigates back. Permission and other failures during save are shown as
 * message boxes instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Xamarin.Essentials;
using Xamarin.Forms;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using Plugin.Media.Abstractions;

namespace DorreRio.ViewModels
{
    public class ChemistExceptionViewModel : BaseViewModel
    {
        /// <summary>
        /// Set false after a successful capture and back to true if capturing throws; a cancelled
        /// capture leaves it unchanged.
        /// </summary>
        private bool canTakePicture = true;
        private string doctorHeading;
        private ChemistExceptionDto chemistException = new ChemistExceptionDto();
        private SeniorAccompaniedDto selectedSeniorAccompanied;
        private ICommand takePhotoCommand;
        private ICommand backCommand;
        private ICommand saveCommand;
        /// <summary>
        /// Hold the last captured photo until SaveAction; both stay null when no photo was taken.
        /// </summary>
        private ImageType? currentImageType = null;
        private string currentImagePath = null;

        private readonly AppTimeManagementService _timeManagementService;
        private readonly IDialogService _dialogService;
        private readonly IChemistExceptionRepository _chemistExceptionRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly ICameraService _cameraService;
        private readonly NavigationData _navigationData;
        private readonly GeoLocationService _locationService;

        public string DoctorHeading { get => doctorHeading; set => SetProperty(ref doctorHeading, value); }
        public bool CanTakePicture { get => canTakePicture; set => SetProperty(ref canTakePicture, value); }
        public ChemistExceptionDto ChemistException { get => chemistException; set => SetProperty(ref chemistException, value); }
        public SeniorAccompaniedDto SelectedSeniorAccompanied { get => selectedSeniorAccompanied; set => SetProperty(ref selectedSeniorAccompanied, value); }

        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; } = new ObservableCollectionFast<SeniorAccompaniedDto>();

        public ICommand TakePhotoCommand => takePhotoCommand ?? (takePhotoCommand = new Command<ImageType>(TakePhotoAction));

        public ICommand BackCommand => backCommand ?? (backCommand = new Command(BackAction));

        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        public ChemistExceptionViewModel(NavigationData navigationData, AppTimeManagementService timeManagementService,
            IDialogService dialogService, ICameraService cameraService, IChemistExceptionRepository chemistExceptionRepository,
            ISeniorAccompaniedRepository seniorAccompaniedRepository, IMapper mapper, INavigationService navigationService,
            GeoLocationService locationService, ISessionService sessionService)
            : base(navigationService)
        {
            Title = "Chemist Exception";
            // The heading comes from the session's naming scheme, and is empty when the scheme
            // defines none.
            DoctorHeading = sessionService.NamingScheme.Doctor ?? "";
            _navigationData = navigationData;
            _timeManagementService = timeManagementService;
            _dialogService = dialogService;
            _chemistExceptionRepository = chemistExceptionRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
            _sessionService = sessionService;
            _cameraService = cameraService;
            _locationService = locationService;
        }
        
        public override Task InitializeAsync()
        {
            // Started without awaiting, so the page can show before the senior list arrives.
            InitializeSeniorAccompaniedCollectionAsync();
            return Task.CompletedTask;
        }

        private async void TakePhotoAction(ImageType imageType)
        {
            try
            {
                var mediaFile = await _cameraService.CapturePictureAsync();
                // A null result, such as a cancelled capture, leaves the previous photo state as
                // it was.
                if (mediaFile == null)
                {
                    return;
                }

                currentImageType = imageType;
                currentImagePath = mediaFile.Path;

                CanTakePicture = false;
            }
            catch (Exception)
            {
                CanTakePicture = true;
            }
        }


        private async void BackAction()
        {
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        [Obsolete]
        private async void SaveAction()
        {
            try
            {
                // A failed validation returns after its dialog without saving. Location is fetched
                // before anything is moved or stored, so a permission failure leaves the photo and
                // the store untouched. MoveImages runs before SetImages, and SaveAsync only maps
                // the DTO after every field is set.
                if (!ValidateData()) return;
                SetSelectedSeniorAccompanied();
                SetLocation(await FetchLocationAsync());
                MoveImages();
                SetImages();
                SetNavigationData();
                SetAdditionalData();
                await SaveAsync();
                // Not awaited; SyncDataAsync swallows its own errors, so navigation back follows
                // straight after the record is stored.
                SyncDataAsync();
                await _navigationService.NavigateBackAsync().ConfigureAwait(false);

            }
            catch (PermissionRequiredException<Permissions.LocationWhenInUse>)
            {
                await _dialogService.ShowMessageBox("Location permission is required to proceed.", "Permission error");
            }
            catch (Exception)
            {
                // Any other failure, including one from the repository or a missing current user,
                // lands here with a generic message.
                await _dialogService.ShowMessageBox("Unexpected error occured please try again, if error persist then contact SupportTeam at support@vendor.example", "Unexpected error");
            }
        }
        
        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            var allSeniorAccompanied = await _seniorAccompaniedRepository.GetAllAsync();
            // Maps the stored entities to DTOs before handing them to the bound collection.
            var senorAccompaniedDto = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(allSeniorAccompanied);
            SeniorAccompaniedCollection.Reset(senorAccompaniedDto);
        }
        
        #region Save
        
        private bool ValidateData()
        {
            // Feedback is the only required field; messages are gathered in a list and shown
            // together, one per line.
            var validationErrors = new List<string>();
            if (string.IsNullOrWhiteSpace(ChemistException.Feedback))
            {
                validationErrors.Add("My feedback can't be null");
            }

            if (validationErrors.Any())
            {
                _dialogService.ShowError(string.Join(Environment.NewLine, validationErrors), "Validation failed", "Ok", null);
                return false;
            }

            return true;
        }

        private void SetSelectedSeniorAccompanied()
        {
            if (selectedSeniorAccompanied != null)
            {
                // With no selection, SeniorAccompaniedId keeps whatever value the DTO already
                // held.
                ChemistException.SeniorAccompaniedId = selectedSeniorAccompanied.SeniorAccompaniedCode;
            }
        }
        
        [Obsolete]
        private async Task<Location> FetchLocationAsync()
        {
            // Disabled geolocation yields null, which SetLocation turns into null coordinates and
            // IsMockLocation false. If location is enabled but unavailable or not allowed, this
            // throws the permission exception handled in SaveAction.
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return null;
            }

            if (!await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {
                throw new PermissionRequiredException<Permissions.LocationWhenInUse>();
            }

            // default(TimeSpan) passes TimeSpan.Zero.
            return await new GeoLocationHelper(100d).GetPositionAsync(default(TimeSpan));
        }

        private void SetLocation(Location location)
        {
            // Coordinates are stored as strings formatted with the current culture.
            ChemistException.Latitude = location?.Latitude.ToString();
            ChemistException.Longitude = location?.Longitude.ToString();
            ChemistException.IsMockLocation = location?.IsFromMockProvider ?? false;
        }

        private void MoveImages()
        {
            if (string.IsNullOrWhiteSpace(currentImagePath))
            {
                return;
            }

            DependencyService.Get<IFileManager>().MoveFile(currentImagePath, FileType.ImagesUp);
        }

        private void SetImages()
        {
            // Path.GetFileName returns null for a null path, so without a photo ImageName and
            // ImageType are both null; only the file name, not the folder, is kept.
            ChemistException.ImageName = Path.GetFileName(currentImagePath);
            ChemistException.ImageType = currentImageType;
        }

        private void SetNavigationData()
        {
            ChemistException.ExceptionCode = _navigationData.DoctorCode;
            ChemistException.ExceptionName = _navigationData.DoctorName;
            // Dereferences CurrentUser without a null check, so a signed-in user is required here.
            ChemistException.EmailAddress = _sessionService.CurrentUser.EmailAddress;
            ChemistException.LevelCode = _sessionService.CurrentUser.LevelCode;
        }

        private void SetAdditionalData()
        {
            // Each call generates a new Uuid. CreatedAt is device local time, while
            // CalculatedCreatedAt comes from the time management service.
            ChemistException.Uuid = Guid.NewGuid();
            ChemistException.CreatedAt = DateTime.Now;
            ChemistException.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();
        }

        private async Task SaveAsync()
        {
            var entity = _mapper.Map<ChemistExceptionEntity>(ChemistException);
            await _chemistExceptionRepository.AddAsync(entity);
        }

        private Task SyncDataAsync()
        {
            try
            {
                // Without internet access nothing is uploaded here.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    return Task.CompletedTask;
                }

                // The two uploads are started without awaiting; only exceptions raised
                // synchronously are caught and ignored, and the method always returns a completed
                // task.
                SyncAppService.Instance.SyncChemistExceptionUpAsync(false);
                new FileManager().UploadFiles(FileType.ImagesUp);
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
        #endregion
    }
}
