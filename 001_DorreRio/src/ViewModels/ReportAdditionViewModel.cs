/*
 * Drives the form where a user records one doctor call for the products passed in, collecting a
 * picture, a location, list selections and free text, then stores one report row per product. The
 * constructor fills the fixed pick lists, the sample counts and the planned-date bounds from the
 * session. InitializeAsync starts loading the user's active remarks, academics and gimmicks and
 * subscribes to the senior-accompanied selection message. Saving runs in a fixed order:
 * validation, location policy, optional position fetch, repository insert, moving captured images
 * from the temp folder into the upload area, a sync attempt when online, then a pop to the root
 * page. Pictures stay in a temp folder under MyDocuments from capture until save, or are deleted
 * when the user backs out of the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using Microsoft.AppCenter.Crashes;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    /// <summary>
    /// Navigation goes through _navigationService from BaseViewModel, which the constructor hands
    /// to the base class.
    /// </summary>
    public class ReportAdditionViewModel : BaseViewModel
    {
        /// <summary>
        /// Caps how many pictures can be captured. TakePictureAction returns early once
        /// MediaFiles.Count reaches this value, and with the value 1 the capture button turns gray
        /// right after the first photo.
        /// </summary>
        private const int MaxPicturesAllowed = 1;
        private DateTime nextPlannedMinimumDate;
        private DateTime nextPlannedDate;
        private string display;
        private string businessSize;
        private string rank;
        private string gimmickQuantity;
        private string academicQuantity;
        private string feedback;
        private string selectedIsp;
        private string selectedCamp;
        private bool canDeletePictures = true;
        private RemarkDto selectedRemark;
        private IEnumerable<string> selectedSeniorAccompanied;
        /// <summary>
        /// Set by the message handler together with SelectedSeniorAccompanied, and set to 0 when
        /// the sent list is null.
        /// </summary>
        private int selectedSeniorAccompaniedCount;
        private AcademicDto selectedAcademic;
        private GimmickDto selectedGimmick;
        /// <summary>
        /// Each command field starts null and is filled on the first read of its property, so the
        /// view always gets the same instance.
        /// </summary>
        private ICommand saveCommand;
        private ICommand navigateBackCommand;
        private ICommand takePictureCommand;
        private ICommand deletePictureCommand;
        private ICommand pictureTappedCommand;
        private ICommand seniorAccompaniedTapCommand;

        /// <summary>
        /// Read once from the session configuration in the constructor. When false, SaveAction
        /// skips both the location policy check and the position fetch, so reports carry no
        /// coordinates.
        /// </summary>
        private readonly bool isLocEnabled;
        /// <summary>
        /// Stays null until a fetch succeeds in SaveAction. While it is null, GetSampleData leaves
        /// the latitude, the longitude and both distances null and marks the location as not
        /// mocked.
        /// </summary>
        private Location _location;
        /// <summary>
        /// Copied into the Address of every report row, as it stands at save time.
        /// </summary>
        private string _address;

        private readonly IPermissionService _permissionService;
        private readonly IDialogService _dialogService;
        private readonly IAcademicRepository _academicRepository;
        private readonly IGimmickRepository _gimmickRepository;
        private readonly IDoctorCallReportRepository _reportedDoctorRepository;
        private readonly IDoctorRepository _doctorRepository;
        private readonly IRemarkRepository _remarkRepository;
        private readonly IMapper _mapper;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly ISessionService _sessionService;
        private readonly NavigationData _navigationData;
        private readonly GeoLocationService _locationService;

        /// <summary>
        /// The visible labels come from the session naming scheme; for example, the title is the
        /// SampleDrop name followed by " Form", and the gimmick quantity label is the Gimmick name
        /// followed by " Quantity".
        /// </summary>
        public ReportAdditionViewModel(NavigationData navigationData, List<SelectedProduct> products,
            IPermissionService permissionService, IDialogService dialogService, IAcademicRepository academicRepository,
            IGimmickRepository gimmickRepository, IDoctorRepository doctorRepository,
            IDoctorCallReportRepository reportedDoctorRepository,
            IRemarkRepository remarkRepository, IMapper mapper, AppTimeManagementService timeManagementService,
            INavigationService navigationService, ISessionService sessionService, GeoLocationService locationService) : base(navigationService)
        {
            _permissionService = permissionService;
            _dialogService = dialogService;
            _academicRepository = academicRepository;
            _gimmickRepository = gimmickRepository;
            _reportedDoctorRepository = reportedDoctorRepository;
            _doctorRepository = doctorRepository;
            _remarkRepository = remarkRepository;
            _mapper = mapper;
            _timeManagementService = timeManagementService;
            _sessionService = sessionService;
            _navigationData = navigationData;
            _locationService = locationService;

            Title = _sessionService.NamingScheme.SampleDrop + " Form";
            SampleDropName = _sessionService.NamingScheme.SampleDrop;
            CampName = _sessionService.NamingScheme.Camp;
            GimmickName = _sessionService.NamingScheme.Gimmick;
            GimmickQuantityName = _sessionService.NamingScheme.Gimmick + " Quantity";

            // Running this setter also sets TakePictureColor to the AccentColor resource. The
            // color assignment in CanTakePicture runs whether or not the value changed, so the
            // button starts in the accent color.
            CanTakePicture = true;

            // A null configured sample value means the user must enter a count for each product,
            // and ValidateData enforces this. Otherwise every product is preset to the configured
            // value, and its count is never null at save time.
            if (_sessionService.Configuration.ProductSampleValue is null)
            {
                _mustSetSampleValue = true;
            }
            else
            {
                products.ForEach(prd => prd.SamplesCount = _sessionService.Configuration.ProductSampleValue);
            }

            Products.Reset(products);

            YesNoList.Reset(new List<string>
            {
                "No",
                "Yes"
            });

            CampList.Reset(new List<string>
            {
                "Camp",
                "NMI",
                "FP Refresher",
                "Chemist Seminar",
                "RTD",
                "Ward Presentation"
            });

            // Both dates come from the service's calculated time, not the raw device clock. The
            // earliest selectable next visit is one day ahead and the default is seven days ahead;
            // for example, a calculated day N gives a minimum of N+1 and a default of N+7.
            var deviceDateTime = _timeManagementService.GetCalculatedDateTime();
            NextPlannedMinimumDate = deviceDateTime.AddDays(1);
            NextPlannedDate = deviceDateTime.AddDays(7);

            isLocEnabled = _sessionService.Configuration.IsGeoLocationEnabled;
        }

        #region Collections

        /// <summary>
        /// The bound lists are refilled through Reset rather than replaced, so these getter-only
        /// instances stay the ones the view bound to.
        /// </summary>
        public ObservableCollectionFast<RemarkDto> RemarksList { get; } = new ObservableCollectionFast<RemarkDto>();
        public ObservableCollectionFast<AcademicDto> AcademicList { get; } = new ObservableCollectionFast<AcademicDto>();
        public ObservableCollectionFast<GimmickDto> GimmickList { get; } = new ObservableCollectionFast<GimmickDto>();
        public ObservableCollectionFast<string> YesNoList { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<string> CampList { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<SelectedProduct> Products { get; } = new ObservableCollectionFast<SelectedProduct>();
        public ObservableCollectionFast<MediaFileDto> MediaFiles { get; } = new ObservableCollectionFast<MediaFileDto>();

        #endregion

        #region Gets / Sets

        public bool CanDeletePictures
        {
            get => canDeletePictures;
            set => SetProperty(ref canDeletePictures, value);
        }

        /// <summary>
        /// Also guards SaveAction against re-entry: while it is false, further save taps return at
        /// once.
        /// </summary>
        private bool isSaveButtonEnabled = true;

        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        public DateTime NextPlannedMinimumDate
        {
            get => nextPlannedMinimumDate;
            set => SetProperty(ref nextPlannedMinimumDate, value);
        }

        public DateTime NextPlannedDate
        {
            get => nextPlannedDate;
            set => SetProperty(ref nextPlannedDate, value);
        }

        public string Display
        {
            get => display;
            set => SetProperty(ref display, value);
        }

        public string BusinessSize
        {
            get => businessSize;
            set => SetProperty(ref businessSize, value);
        }

        public string Rank
        {
            get => rank;
            set => SetProperty(ref rank, value);
        }

        public string GimmickQuantity
        {
            get => gimmickQuantity;
            set => SetProperty(ref gimmickQuantity, value);
        }

        public string AcademicQuantity
        {
            get => academicQuantity;
            set => SetProperty(ref academicQuantity, value);
        }

        public string Feedback
        {
            get => feedback;
            set => SetProperty(ref feedback, value);
        }

        public string SelectedIsp
        {
            get => selectedIsp;
            set => SetProperty(ref selectedIsp, value);
        }

        public string SelectedCamp
        {
            get => selectedCamp;
            set => SetProperty(ref selectedCamp, value);
        }

        public RemarkDto SelectedRemark
        {
            get => selectedRemark;
            set => SetProperty(ref selectedRemark, value);
        }

        public IEnumerable<string> SelectedSeniorAccompanied
        {
            get => selectedSeniorAccompanied;
            set => SetProperty(ref selectedSeniorAccompanied, value);
        }

        public int SelectedSeniorAccompaniedCount
        {
            get => selectedSeniorAccompaniedCount;
            set => SetProperty(ref selectedSeniorAccompaniedCount, value);
        }

        public AcademicDto SelectedAcademic
        {
            get => selectedAcademic;
            set => SetProperty(ref selectedAcademic, value);
        }

        public GimmickDto SelectedGimmick
        {
            get => selectedGimmick;
            set => SetProperty(ref selectedGimmick, value);
        }

        private bool canTakePicture = true;

        public bool CanTakePicture
        {
            get => canTakePicture;
            set
            {
                SetProperty(ref canTakePicture, value);
                // The color follows this flag: false gives gray, and true gives the AccentColor
                // resource of the running application.
                TakePictureColor = value == false ? Color.Gray : (Color)Application.Current.Resources["AccentColor"];
            }
        }

        private Color takePictureColor;
        private bool isEmptyPictureTextVisible = true;
        private bool showSampleDrop = true;
        private string sampleDropName;
        private string campName;
        private string gimmickName;
        private string gimmickQuantityName;
        private readonly bool _mustSetSampleValue;

        public Color TakePictureColor
        {
            get => takePictureColor;
            set => SetProperty(ref takePictureColor, value);
        }

        public bool IsEmptyPictureTextVisible
        {
            get => isEmptyPictureTextVisible;
            set => SetProperty(ref isEmptyPictureTextVisible, value);
        }

        public bool ShowSampleDrop
        {
            get => showSampleDrop;
            set => SetProperty(ref showSampleDrop, value);
        }

        public string SampleDropName
        {
            get => sampleDropName;
            set => SetProperty(ref sampleDropName, value);
        }

        public string CampName
        {
            get => campName;
            set => SetProperty(ref campName, value);
        }

        public string GimmickName
        {
            get => gimmickName;
            set => SetProperty(ref gimmickName, value);
        }

        public string GimmickQuantityName
        {
            get => gimmickQuantityName;
            set => SetProperty(ref gimmickQuantityName, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Like the other command properties, this creates the command lazily and caches it in its
        /// backing field.
        /// </summary>
        [Obsolete]
        public ICommand SaveCommand => saveCommand ??= new Command(SaveAction);

        public ICommand NavigateBackCommand => navigateBackCommand ??= new Command(NavigateBackAction);

        public ICommand TakePictureCommand => takePictureCommand ??= new Command(TakePictureAction);

        /// <summary>
        /// Command&lt;MediaFileDto&gt; passes the bound item as the command parameter, so the DTO
        /// of the tapped picture reaches the handler directly.
        /// </summary>
        public ICommand DeletePictureCommand => deletePictureCommand ??= new Command<MediaFileDto>(DeletePictureAction);

        public ICommand PictureTappedCommand => pictureTappedCommand ??= new Command<MediaFileDto>(PictureTappedAction);

        public ICommand SeniorAccompaniedTapCommand => seniorAccompaniedTapCommand ??= new Command(SeniorAccompaniedTapAction);

        #endregion

        /// <summary>
        /// Each loader runs until its first await and then finishes on its own, so this method
        /// returns a completed task at once and each list fills when its query completes. The
        /// message subscription is set up before returning.
        /// </summary>
        public override Task InitializeAsync()
        {
            InitializeRemarkCollection();
            InitializeAcademicCollection();
            InitializeGimmickCollection();
            InitializeMessagingCenter();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Every early exit re-enables the save button, so the user can retry after fixing the
        /// input, the location settings or a failed insert.
        /// </summary>
        [Obsolete]
        private async void SaveAction()
        {
            // UI Validation
            if (!IsSaveButtonEnabled) return;
            // Disabled before the first await, so a second tap during validation or saving hits
            // the guard above.
            SetSaveButtonEnableStatus(false);
            var isDataValid = await ValidateData();
            if (!isDataValid)
            {
                SetSaveButtonEnableStatus(true);
                return;
            }

            // Perform Location checks
            var locationPolicyResult = await IsLocationPolicyValid();
            if (!locationPolicyResult)
            {
                SetSaveButtonEnableStatus(true);
                return;
            }

            // Fetch location
            if (isLocEnabled)
            {
                // A null position, for example after the 10-second limit, lets the user choose to
                // save without coordinates; _location is then left as it was.
                var location = await GetCurrentLocationAsync();
                if (location is null)
                {
                    var addAnyway = await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No");
                    if (!addAnyway)
                    {
                        SetSaveButtonEnableStatus(true);
                        return;
                    }
                }
                else
                {
                    SetCurrentLocation(location);
                }
            }

            // Save
            try
            {
                // The repository insert must succeed before images are moved, syncing starts or
                // navigation happens. On failure the form stays open with all input and pictures
                // intact.
                await SaveSampleDataAsync();
            }
            catch (Exception)
            {
                _dialogService.ShowError("Unable to save the report, please try again.", "Error", "Ok");
                SetSaveButtonEnableStatus(true);
                return;
            }
            // Moves every file found in the temp folder, not only those listed in MediaFiles.
            SaveImages();

            // The returned task is not awaited. The method only starts the sync and upload calls
            // and swallows their exceptions, so saving carries on regardless.
            SyncDataAsync();

            // Pops the navigation stack back to the root page rather than leaving a single page.
            await _navigationService.PopToRootAsync();
            SetSaveButtonEnableStatus(true);
        }

        /// <summary>
        /// Asks for confirmation first. On yes, it deletes every captured picture file before
        /// leaving, so abandoned captures are not picked up later by the SaveImages step of another
        /// save.
        /// </summary>
        private async void NavigateBackAction()
        {
            var goBack = await _dialogService.ShowMessage("Any unsaved changes will be lost, are you sure you want to go back?", "Warning!", "Yes", "No");
            if (!goBack) return;

            if (MediaFiles.Any())
            {
                foreach (var f in MediaFiles)
                {
                    File.Delete(f.FilePath);
                }
            }

            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Any failure, including a refused permission from EnsurePermissionsGranted, a camera
        /// error or a failed file move, is swallowed, so the user simply sees no new picture.
        /// </summary>
        private async void TakePictureAction()
        {
            try
            {
                // Checked before permissions are requested, so a full picture list never prompts
                // the user.
                if (MediaFiles.Count >= MaxPicturesAllowed) return;
                await EnsurePermissionsGranted();
                // Passes quality 40 and a 1920-pixel limit on the longer side to the camera
                // plugin. The file name is a GUID in format N (32 hexadecimal characters) plus
                // .jpg, so captures do not collide.
                var imageOptions = new ImageOptions
                {
                    CompressionQuality = 40,
                    MaxWidthHeight = 1920
                };
                var currentMedia = CrossMedia.Current;
                var options = new StoreCameraMediaOptions
                {
                    CompressionQuality = imageOptions.CompressionQuality,
                    MaxWidthHeight = imageOptions.MaxWidthHeight,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    AllowCropping = true,
                    Name = Guid.NewGuid().ToString("N") + ".jpg"
                };
                var mediaFile = await currentMedia.TakePhotoAsync(options).ConfigureAwait(true);
                // A null result, as when the user cancels the camera, adds nothing.
                if (mediaFile is null) return;

                // Moves the photo into MyDocuments/temp. SaveImages builds the same path, so the
                // two must stay in step; CreateDirectory leaves an existing folder as it is.
                var tempDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "temp");
                var imageName = Path.GetFileName(mediaFile.Path);
                var destinationPath = tempDirPath + "/" + imageName;
                Directory.CreateDirectory(tempDirPath);
                File.Move(mediaFile.Path, destinationPath);
                MediaFiles.Add(new MediaFileDto(imageName, destinationPath));
                // With MaxPicturesAllowed at 1, the count becomes 1 after the first photo, 1 < 1
                // is false, and the button turns gray. CanTakePicture itself is left unchanged,
                // and the count check at the top blocks further captures.
                TakePictureColor = MediaFiles.Count < MaxPicturesAllowed ? (Color)Application.Current.Resources["AccentColor"] : Color.Gray;
                IsEmptyPictureTextVisible = false;
            }
            catch (Exception)
            {
                /* ignore */
            }
        }

        /// <summary>
        /// Deletes the file before dropping its DTO, and shows the empty-picture text again once
        /// the list is empty.
        /// </summary>
        private void DeletePictureAction(MediaFileDto mediaFile)
        {
            File.Delete(mediaFile.FilePath);
            MediaFiles.Remove(mediaFile);
            CanDeletePictures = true;
            if (!MediaFiles.Any()) IsEmptyPictureTextVisible = true;
        }

        private void PictureTappedAction(MediaFileDto mediaFile)
        {
        }

        /// <summary>
        /// Passes the current codes to the selection page as the named parameter
        /// seniorAccompaniedCodes, using an empty sequence when none are selected. The chosen list
        /// comes back through the message subscribed in InitializeMessagingCenter, not as a return
        /// value.
        /// </summary>
        private async void SeniorAccompaniedTapAction()
        {
            var seniorAccompaniedCodes = SelectedSeniorAccompanied?.ToList() ?? Enumerable.Empty<string>();
            var navigationParameters = new List<NamedParameter>
            {
                new NamedParameter("seniorAccompaniedCodes", seniorAccompaniedCodes)
            };

            await _navigationService.NavigateToAsync<SeniorAccompaniedSelectionViewModel>(navigationParameters);
        }

        #region Dependency Loaders

        /// <summary>
        /// Each loader keeps only the active rows of the signed-in user, maps them to DTOs and
        /// replaces the bound list. ConfigureAwait(true) resumes on the captured context, so Reset
        /// runs where the view's collection lives.
        /// </summary>
        private async Task InitializeRemarkCollection()
        {
            var remarkEntities = await _remarkRepository.GetWhereAsync(x =>
                    x.AppUserId == _sessionService.CurrentUser.AppUserId && x.IsActive == true).ConfigureAwait(true);
            var remarks = _mapper.Map<IEnumerable<RemarkDto>>(remarkEntities);
            RemarksList.Reset(remarks);
        }

        private async Task InitializeAcademicCollection()
        {
            var entities = await _academicRepository.GetWhereAsync(x =>
                x.AppUserId == _sessionService.CurrentUser.AppUserId && x.IsActive == true).ConfigureAwait(true);
            var list = _mapper.Map<IEnumerable<AcademicDto>>(entities);
            AcademicList.Reset(list);
        }

        private async Task InitializeGimmickCollection()
        {
            var entities = await _gimmickRepository.GetWhereAsync(x =>
                x.AppUserId == _sessionService.CurrentUser.AppUserId && x.IsActive == true).ConfigureAwait(true);
            var list = _mapper.Map<IEnumerable<GimmickDto>>(entities);
            GimmickList.Reset(list);
        }

        /// <summary>
        /// Asks for camera permission first and storage write second. The first refusal throws
        /// PermissionRequiredException, which TakePictureAction catches and ignores, so storage is
        /// never requested when the camera is refused.
        /// </summary>
        private async Task EnsurePermissionsGranted()
        {
            var cameraPermission =
                await _permissionService.RequirePermissionAsync<Camera>(
                    "Need camera permission to capture image");
            if (!cameraPermission)
            {
                throw new PermissionRequiredException<Camera>();
            }

            var storagePermission =
                await _permissionService.RequirePermissionAsync<StorageWrite>(
                    "Need storage permission to store images");
            if (!storagePermission)
            {
                throw new PermissionRequiredException<StorageWrite>();
            }
        }

        #endregion

        #region Save repots

        /// <summary>
        /// Collects every failed rule before reporting, so the user sees all messages at once, one
        /// per line, and gets false back only after the dialog is shown.
        /// </summary>
        private async Task<bool> ValidateData()
        {
            var errors = new List<string>();

            if (_mustSetSampleValue)
            {
                // Checked only when the constructor found no configured sample value; a single
                // product with a null count fails the whole form.
                var productWithNullSampleCount = Products.FirstOrDefault(prd => prd.SamplesCount is null);
                if (productWithNullSampleCount is not null)
                {
                    errors.Add("Sample count can't be left blank");
                }
            }

            // IsImageMandatory comes from the navigation data. One captured picture satisfies both
            // picture rules.
            if (_navigationData.IsImageMandatory && !MediaFiles.Any())
            {
                errors.Add("Picture is required when radius filter is turned off");
            }

            // The repository lookup runs on every validation. A true result together with no
            // picture adds this error.
            if (await _doctorRepository.GetByDoctorCodeAsync(_navigationData.DoctorCode) && !MediaFiles.Any())
            {
                errors.Add("Picture is required when you call first time any doctor");
            }

            if (errors.Any())
            {
                _dialogService.ShowError(string.Join(Environment.NewLine, errors), "Validation failed", "Ok");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Failures are reported to App Center and rethrown, so SaveAction stops before syncing
        /// and navigating when nothing was stored.
        /// </summary>
        private async Task SaveSampleDataAsync()
        {
            try
            {
                var doctorCallReportDtos = new List<DoctorCallReportDto>();
                // Each row records both the raw device clock and the service's calculated time,
                // taken once so that all rows of a save match.
                var deviceDateTime = DateTime.Now;
                var calculatedDateTime = _timeManagementService.GetCalculatedDateTime();

                // All rows of one save share this GUID; for example, three products give three
                // rows with the same DoctorCallReportGuid.
                var guid = Guid.NewGuid();

                foreach (var product in Products)
                {
                    doctorCallReportDtos.Add(GetSampleData(product, deviceDateTime, calculatedDateTime, guid));
                }

                // All rows go to the repository in a single AddAsync call.
                var doctorCallReportEntities = _mapper.Map<IEnumerable<DoctorCallReportEntity>>(doctorCallReportDtos);
                await _reportedDoctorRepository.AddAsync(doctorCallReportEntities);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the row for one product. Apart from the product fields, every value is the same
        /// across the rows of one save.
        /// </summary>
        private DoctorCallReportDto GetSampleData(SelectedProduct product, DateTime deviceDateTime,
            DateTime calculatedDateTime, Guid guid)
        {
            double? lat = default;
            double? lon = default;

            if (_location is not null)
            {
                lat = _location.Latitude;
                lon = _location.Longitude;
            }

            // A distance in meters is computed only when both morning coordinates and the current
            // position exist; otherwise it stays null. For example, a morning latitude without a
            // longitude gives null.
            double? morningReportDistance = default;
            if (_navigationData.MorningLatitude is not null)
            {
                if (_navigationData.MorningLongitude is not null && lat is not null && lon is not null)
                {
                    morningReportDistance = _locationService.GetDifferenceInPositions(
                        _navigationData.MorningLatitude.Value, _navigationData.MorningLongitude.Value,
                        lat.Value, lon.Value, GeoLocationUnit.Meter);
                }
            }

            // Applies the same rule to the evening coordinates.
            double? eveningReportDistance = default;
            if (_navigationData.EveningLatitude is not null)
            {
                if (_navigationData.EveningLongitude is not null && lat is not null && lon is not null)
                {
                    eveningReportDistance = _locationService.GetDifferenceInPositions(
                        _navigationData.EveningLatitude.Value, _navigationData.EveningLongitude.Value,
                        lat.Value, lon.Value, GeoLocationUnit.Meter);
                }
            }

            // Joins the codes with commas, so codes A and B become "A,B". A null or empty
            // selection is stored as null rather than as an empty string.
            var seniorAccompanied = selectedSeniorAccompanied is not null && selectedSeniorAccompanied.Any()
                ? string.Join(",", selectedSeniorAccompanied)
                : null;

            // SamplesDroped reads SamplesCount.Value and relies on the constructor preset or on
            // ValidateData to have filled it. Coordinates are stored as strings, ImageName is the
            // first picture's name or null, and IsMockLocation is false when no position was
            // taken.
            return new DoctorCallReportDto
            {
                DoctorCallReportGuid = guid,
                ISPDeployment = SelectedIsp,
                Camp = SelectedCamp,
                Display = Display,
                ProductCode = product.ProductCode,
                ProductClickTime = product.ProductClick,
                CalculatedProductClickTime = product.CalculatedProductTime,
                SamplesDroped = product.SamplesCount.Value.ToString(),
                BusinessSize = BusinessSize,
                Rank = Rank,
                Feedback = Feedback,
                NewPlanedDate = NextPlannedDate,
                DoctorCode = _navigationData.DoctorCode,
                DoctorName = _navigationData.DoctorName,
                DoctorClickTime = _navigationData.DoctorClickTime,
                CalculatedDoctorClickTime = _navigationData.CalculatedDoctorClickTime,
                EmailAddress = _sessionService.CurrentUser.EmailAddress,
                LevelCode = _sessionService.CurrentUser.LevelCode,
                Latitude = lat?.ToString(),
                Longitude = lon?.ToString(),
                IsMockLocation = _location?.IsFromMockProvider ?? false,
                CreatedAt = deviceDateTime,
                CalculatedCreatedAt = calculatedDateTime,
                RemarksId = SelectedRemark?.RemarkCode,
                AcademicId = SelectedAcademic?.Code,
                AcademicQty = AcademicQuantity,
                SeniorAccompaniedId = seniorAccompanied,
                GimmickId = SelectedGimmick?.Code,
                GimmickQty = GimmickQuantity,
                ScheduleNo = _navigationData.ScheduleNo,
                Address = _address,
                ImageName = MediaFiles.FirstOrDefault()?.FileName,
                ReportType = _navigationData.ReportType,
                MorningReportDistance = morningReportDistance,
                EveningReportDistance = eveningReportDistance
            };
        }

        /// <summary>
        /// Changes the save guard and the bound button state together, since both use
        /// IsSaveButtonEnabled.
        /// </summary>
        private void SetSaveButtonEnableStatus(bool status)
        {
            IsSaveButtonEnabled = status;
        }

        #endregion

        #region SaveReport Helpers

        /// <summary>
        /// Returns true without checking when geolocation is disabled. Otherwise it asks the shared
        /// helper whether location is turned on and allowed, and a false result stops the save.
        /// </summary>
        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        {
            var isLocationPolicyValid = true;

            if (isLocEnabled)
            {
                isLocationPolicyValid = await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();
            }

            return isLocationPolicyValid;
        }

        /// <summary>
        /// Waits at most 10 seconds for a position; SaveAction treats a null result as a failed
        /// fetch.
        /// </summary>
        private async Task<Location> GetCurrentLocationAsync()
        {
            return await _locationService.GetPositionAsync(TimeSpan.FromSeconds(10))
                .ConfigureAwait(false);
        }

        private void SetCurrentLocation(Location location)
        {
            _location = location;
        }

        private async Task<string> GetAddressAsync(Location location)
        {
            return await _locationService.GetAddressAsync(location).ConfigureAwait(false);
        }

        private void SetAddress(string address)
        {
            _address = address;
        }

        /// <summary>
        /// Returns a completed task on every path. With no internet it does nothing; otherwise it
        /// starts the samplings sync without waiting and calls UploadFiles for ImagesUp, swallowing
        /// any exception so that a sync problem never undoes the stored save.
        /// </summary>
        private Task SyncDataAsync()
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet) return Task.CompletedTask;

                SyncAppService.Instance.SyncSamplingsAsync(false);

                new FileManager().UploadFiles(FileType.ImagesUp);
            }
            catch (Exception)
            {
                /* ignore */
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs only after the rows are stored. It returns early when the temp folder is missing or
        /// empty, and otherwise hands each file to the IFileManager from DependencyService to move
        /// into the ImagesUp area.
        /// </summary>
        private void SaveImages()
        {
            var fileManager = DependencyService.Get<IFileManager>();
            var tempDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "temp");
            if (!Directory.Exists(tempDirPath)) return;
            var files = Directory.GetFiles(tempDirPath);
            if (!files.Any()) return;
            foreach (var f in files)
            {
                fileManager.MoveFile(f, FileType.ImagesUp);
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Unsubscribing first keeps a single handler for this view model even if InitializeAsync
        /// runs more than once. The handler stores a deferred Select over the sent sequence along
        /// with its count, and a null message clears the codes and sets the count to 0.
        /// </summary>
        private void InitializeMessagingCenter()
        {
            MessagingCenter.Unsubscribe<SeniorAccompaniedSelectionViewModel, IEnumerable<SeniorAccompaniedDto>>(this, "SeniorAccompaniedSelected");
            MessagingCenter.Subscribe<SeniorAccompaniedSelectionViewModel, IEnumerable<SeniorAccompaniedDto>>(this, "SeniorAccompaniedSelected", (s, i) =>
            {
                SelectedSeniorAccompanied = i?.Select(a => a.SeniorAccompaniedCode);
                SelectedSeniorAccompaniedCount = i?.Count() ?? 0;
            });
        }

        #endregion
    }
}
