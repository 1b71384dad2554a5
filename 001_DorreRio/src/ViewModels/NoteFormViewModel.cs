/*
 * Backs a form that records an exception note for the doctor named in the navigation data. It
 * loads lookup lists, lets the user capture one photo, and on save fills the shared exceptionNote,
 * maps it to an entity, stores it and tries to sync. Selections and the photo path sit in fields
 * until SaveAction copies them into the note in a fixed order: validation, selections, location,
 * image move, image fields, navigation and user data, click statistics, identity and timestamps.
 * The entity is written only after all of these steps, and the page navigates back only after that
 * write succeeds.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Schedule;
using DorreRio.Services;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class NoteFormViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// True only when the doctor code is one of the two values checked in the constructor and
        /// the session configuration enables contact points.
        /// </summary>
        public bool IsContactPointEnabled
        {
            get => isContactPointEnabled;
            set => SetProperty(ref isContactPointEnabled, value);
        }
        private bool isContactPointEnabled;

        public string DoctorHeading
        {
            get => doctorHeading;
            set => SetProperty(ref doctorHeading, value);
        }
        private string doctorHeading;

        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; } = new ObservableCollectionFast<SeniorAccompaniedDto>();

        public ObservableCollectionFast<ContactPointDto> ContactPointCollection { get; } = new ObservableCollectionFast<ContactPointDto>();

        public bool CanTakePicture
        {
            get => canTakePicture;
            set => SetProperty(ref canTakePicture, value);
        }
        /// <summary>
        /// Starts true so a photo can be taken; TakePhotoAction sets it false after a successful
        /// capture, which limits each note to one photo.
        /// </summary>
        private bool canTakePicture = true;

        public ExceptionNoteDto ExceptionNote
        {
            get => exceptionNote;
            set => SetProperty(ref exceptionNote, value);
        }
        /// <summary>
        /// The note being built; the form binds to it, and the Set* steps in SaveAction fill the
        /// rest before it is mapped to an entity.
        /// </summary>
        private ExceptionNoteDto exceptionNote = new ExceptionNoteDto();

        public SeniorAccompaniedDto SelectedSeniorAccompanied
        {
            get => selectedSeniorAccompanied;
            set => SetProperty(ref selectedSeniorAccompanied, value);
        }
        private SeniorAccompaniedDto selectedSeniorAccompanied;

        public ContactPointDto SelectedContactPoint
        {
            get => selectedContactPoint;
            set => SetProperty(ref selectedContactPoint, value);
        }
        private ContactPointDto selectedContactPoint;

        public ICommand TakePhotoCommand => takePhotoCommand ?? (takePhotoCommand = new Command<ImageType>(TakePhotoAction));

        public ICommand BackCommand => backCommand ?? (backCommand = new Command(BackAction));

        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        private ICommand takePhotoCommand;
        private ICommand backCommand;
        private ICommand saveCommand;
        /// <summary>
        /// Photo kind and file path from the last successful capture; both stay null until then. A
        /// null path makes MoveImages do nothing and fails the check in ValidateData when an image
        /// is mandatory.
        /// </summary>
        private ImageType? currentImageType;
        private string currentImagePath;

        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IDialogService _dialogService;
        private readonly IExceptionNoteRepository _exceptionNoteRepository;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IMapper _mapper;
        private readonly ICameraService _cameraService;
        private readonly NavigationData _navigationData;
        private readonly IContactPointService _contactPointService;
        private readonly GeoLocationService _locationService;

        #endregion
        #region Lifecycle

        public NoteFormViewModel(
            NavigationData navigationData,
            ISessionService sessionService,
            AppTimeManagementService timeManagementService,
            IDialogService dialogService,
            ICameraService cameraService,
            IExceptionNoteRepository exceptionNoteRepository,
            ISeniorAccompaniedRepository seniorAccompaniedRepository,
            IMapper mapper,
            IContactPointService contactPointService,
            GeoLocationService locationService,
            INavigationService navigationService) : base(navigationService)
        {
            // The heading below uses the session's naming-scheme label for doctor, or an empty
            // string when that label is null.
            Title = "Details";

            _contactPointService = contactPointService;
            _navigationData = navigationData;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
            _dialogService = dialogService;
            _exceptionNoteRepository = exceptionNoteRepository;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
            _cameraService = cameraService;
            _locationService = locationService;


            //Doctor
            DoctorHeading = _sessionService.NamingScheme.Doctor ?? "";
            // Contact points are offered only for these two doctor codes, and the same pair is
            // checked again when loading lists and when computing the distance in SaveAsync. The
            // flag is written to the backing field, so no change notification is raised here.
            if (_navigationData.DoctorCode == "00013" || _navigationData.DoctorCode == "00014")
            {
                if (_sessionService.Configuration.IsContactPointEnabled)
                {
                    isContactPointEnabled = true;
                }
            }
        }

        /// <summary>
        /// Starts loading the lookup lists without waiting for them; the returned task completes at
        /// once and the bound collections fill in when the load finishes.
        /// </summary>
        public override Task InitializeAsync()
        {
            InitializeSeniorAccompaniedCollectionAsync();
            return Task.CompletedTask;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Runs from the command, with the image type passed as its parameter. A null result (no
        /// picture taken) leaves the earlier state unchanged; a capture stores the type and path
        /// and disables further capture; an exception re-enables capture.
        /// </summary>
        private async void TakePhotoAction(ImageType imageType)
        {
            try
            {
                MediaFile result = await _cameraService.CapturePictureAsync();

                if (result is null)
                {
                    return;
                }

                this.currentImageType = imageType;
                this.currentImagePath = result.Path;

                this.CanTakePicture = false;
            }
            catch (Exception)
            {
                this.CanTakePicture = true;
            }
        }

        private async void BackAction()
        {
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Validation failure returns before anything is written. Selections and location are
        /// copied before the image is moved and named, and the entity is stored before sync starts
        /// and before navigating back. A location permission failure and any other exception each
        /// end in a message box, leaving the page open.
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
                SetSelectedContactPoint();

                Location location = await this.FetchLocationAsync();

                SetLocation(location);
                MoveImages();
                SetImages();
                SetNavigationData();
                SetClickedStatistics();
                SetAdditionalData();

                await SaveAsync();

                // Its result is not awaited, and failures inside it are swallowed there, so
                // navigating back follows either way.
                SyncDataAsync();

                await _navigationService.NavigateBackAsync().ConfigureAwait(false);
            }
            catch (PermissionRequiredException<Xamarin.Essentials.Permissions.LocationWhenInUse>)
            {
                await _dialogService.ShowMessageBox("Location permission is required to proceed.", "Permission error");
            }
            catch (Exception)
            {
                await _dialogService.ShowMessageBox("Unexpected error occured please try again, if error persist then contact the support team at support@company.example", "Unexpected error");
            }
        }

        /// <summary>
        /// Loads every senior-accompanied entity, maps it to DTOs and replaces the collection.
        /// Contact points of type Both are loaded only for the two doctor codes, so for other
        /// doctors ContactPointCollection stays empty.
        /// </summary>
        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            IEnumerable<SeniorAccompaniedEntity> seniorAccompaniedCollection = await _seniorAccompaniedRepository.GetAllAsync();
            IEnumerable<SeniorAccompaniedDto> seniorAccompaniedDtoCollection = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(seniorAccompaniedCollection);

            this.SeniorAccompaniedCollection.Reset(seniorAccompaniedDtoCollection);

            if (_navigationData.DoctorCode == "00013" || _navigationData.DoctorCode == "00014")
            {
                IEnumerable<ContactPointDto> contactPointCollection = await _contactPointService.GetContanctPointCollectionAsync(ContactPointType.Both);
                // The service already returns DTOs; they are mapped again into a new DTO sequence
                // before replacing the collection.
                IEnumerable<ContactPointDto> contactPointDtoCollection = _mapper.Map<IEnumerable<ContactPointDto>>(contactPointCollection);
                this.ContactPointCollection.Reset(contactPointDtoCollection);
            }
        }

        /// <summary>
        /// Collects every failure before reporting, so the user sees all problems in one dialog.
        /// Empty feedback and a missing photo while images are mandatory give two lines joined by
        /// newlines. IsImageMandatory counts only when it is exactly true.
        /// </summary>
        private bool ValidateData()
        {
            List<string> validationErrors = new List<string>();

            if (string.IsNullOrWhiteSpace(exceptionNote.Feedback))
            {
                validationErrors.Add("My feedback can't be null");
            }
            if (_navigationData.IsImageMandatory == true)
            {
                if (string.IsNullOrEmpty(currentImagePath))
                {
                    validationErrors.Add("Picture is required when radius filter is turned off");
                }
            }

            if (validationErrors.Any())
            {
                this._dialogService.ShowError(string.Join(System.Environment.NewLine, validationErrors), "Validation failed", "Ok", null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes to the note only when something is selected, so with no selection the note keeps
        /// whatever value it already had.
        /// </summary>
        private void SetSelectedSeniorAccompanied()
        {
            if (this.selectedSeniorAccompanied != null)
            {
                this.exceptionNote.SeniorAccompaniedId = this.selectedSeniorAccompanied.SeniorAccompaniedCode;
            }
        }

        private void SetSelectedContactPoint()
        {
            if (selectedContactPoint != null)
            {
                this.exceptionNote.ContactPointGuid = this.selectedContactPoint.ContactPointGuid;
            }
        }

        /// <summary>
        /// Returns null when geolocation is off in configuration, which leaves the note's
        /// coordinates null. Otherwise the device must have location enabled and allowed, or a
        /// PermissionRequiredException is thrown for SaveAction to report. The position comes from
        /// a helper built with 100d.
        /// </summary>
        [Obsolete]
        private async Task<Location> FetchLocationAsync()
        {
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return null;
            }

            bool isDeviceAllowed = await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

            if (!isDeviceAllowed)
            {
                throw new PermissionRequiredException<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            }

            GeoLocationHelper geoLocationHelper = new GeoLocationHelper(100d);
            return await geoLocationHelper.GetPositionAsync();
        }

        /// <summary>
        /// A null location sets both coordinates to null through the null-conditional access.
        /// </summary>
        private void SetLocation(Location location)
        {
            this.exceptionNote.Latitude = location?.Latitude;
            this.exceptionNote.Longitude = location?.Longitude;
        }

        /// <summary>
        /// Moves the captured file into the ImagesUp location; without a photo it does nothing.
        /// </summary>
        private void MoveImages()
        {
            if (string.IsNullOrWhiteSpace(currentImagePath))
            {
                return;
            }

            IFileManager fileManager = DependencyService.Get<IFileManager>();
            fileManager.MoveFile(currentImagePath, FileType.ImagesUp);
        }

        /// <summary>
        /// Stores only the file name, not the full path. With no photo, Path.GetFileName returns
        /// null and the image type stays null.
        /// </summary>
        private void SetImages()
        {
            this.exceptionNote.ImageName = Path.GetFileName(this.currentImagePath);
            this.exceptionNote.ImageType = this.currentImageType;
        }

        /// <summary>
        /// Copies the doctor code and name into the note's exception fields and stamps the current
        /// user's email and level code.
        /// </summary>
        private void SetNavigationData()
        {
            this.exceptionNote.ExceptionCode = _navigationData.DoctorCode;
            this.exceptionNote.ExceptionName = _navigationData.DoctorName;

            this.exceptionNote.EmailAddress = _sessionService.CurrentUser.EmailAddress;
            this.exceptionNote.LevelCode = _sessionService.CurrentUser.LevelCode;
        }

        private void SetClickedStatistics()
        {
            this.exceptionNote.ItemClickedStatistic.ProductClickTime = _navigationData.ProductClickTime;
            this.exceptionNote.ItemClickedStatistic.CalculatedProductClickTime = _navigationData.CalculatedProductClickTime;
            this.exceptionNote.ItemClickedStatistic.DoctorClickTime = _navigationData.DoctorClickTime;
            this.exceptionNote.ItemClickedStatistic.CalculatedDoctorClickTime = _navigationData.CalculatedDoctorClickTime;
        }

        /// <summary>
        /// Gives each save a new GUID, the local device time, and the adjusted time from the time
        /// management service.
        /// </summary>
        private void SetAdditionalData()
        {
            this.exceptionNote.ExceptionNoteGuid = Guid.NewGuid();
            this.exceptionNote.CreatedAt = DateTime.Now;
            this.exceptionNote.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();
        }

        /// <summary>
        /// Maps the note to an entity, computes its distance to the chosen contact point when
        /// possible, picks the report type, then adds the entity to the repository.
        /// </summary>
        private async Task SaveAsync()
        {
            ExceptionNoteEntity entity = _mapper.Map<ExceptionNoteEntity>(this.exceptionNote);

            // Cleared first, so the entity has no difference unless every condition below holds.
            entity.Difference = null;

            // The difference in meters is set only when a contact point is selected, the doctor
            // code is one of the two, and both the contact point and the note have latitude and
            // longitude. A missing value on either side leaves it null.
            if (entity.ContactPointGuid is not null)
            {
                if (_navigationData.DoctorCode == "00013" || _navigationData.DoctorCode == "00014")
                {
                    ContactPointDto contactPointDto = await _contactPointService.GetContanctPointGuidCollectionAsync((Guid)entity.ContactPointGuid);
                    if (contactPointDto.Latitude is not null)
                    {
                        if (contactPointDto.Longitude is not null)
                        {
                            if (entity.Latitude is not null)
                            {
                                if (entity.Longitude is not null)
                                {
                                    entity.Difference = _locationService.GetDifferenceInPositions(
                                                            (double)contactPointDto.Latitude,
                                                            (double)contactPointDto.Longitude,
                                                            (double)entity.Latitude,
                                                            (double)entity.Longitude,
                                                            GeoLocationUnit.Meter);
                                }
                            }
                        }
                    }
                }
            }

            // Chooses the report type from the current local hour: hours 7 to 15 inclusive give
            // Morning, all others Evening. For example, 15:59 has hour 15 and is Morning, 16:00 is
            // Evening, and 06:30 is Evening.
            if (DateTime.Now.Hour >= 7)
            {
                if (DateTime.Now.Hour <= 15)
                {
                    entity.ReportType = DoctorReportType.Morning;
                }
                else
                {
                    entity.ReportType = DoctorReportType.Evening;
                }
            }
            else
            {
                entity.ReportType = DoctorReportType.Evening;
            }

            await _exceptionNoteRepository.AddAsync(entity);
        }

        /// <summary>
        /// Returns a completed task on every path. Without internet access it does nothing;
        /// otherwise it starts sampling sync and the upload of files from ImagesUp, where
        /// MoveImages put the photo. Any exception is swallowed, so a failed sync never fails the
        /// save.
        /// </summary>
        private Task SyncDataAsync()
        {
            try
            {
                //Note : Synchronize data when network is available
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    return Task.CompletedTask;
                }
                SyncAppService.Instance.SyncSamplingsAsync(false);
                FileManager fileManager = new();
                fileManager.UploadFiles(FileType.ImagesUp);
            }
            catch (Exception)
            {
                //ignore error
                //we will try again next time when we save exception
            }

            return Task.CompletedTask;
        }
        #endregion
    }
}
