/*
 * Edits or shows one doctor schedule entry: call type, schedule day, working area, up to five
 * photos and map positions. One constructor starts a new editable entry titled with a week title.
 * The other maps an existing schedule DTO, loads its photos and, when the DTO is read-only, turns
 * off photo taking, deleting and saving. InitializeAsync loads the schedule days and, if
 * geolocation is enabled in the configuration, tells the page through MessagingCenter where to
 * center the map and place markers. Map taps and map picker results also arrive through
 * MessagingCenter. Saving validates the entry, fills identity, timestamps and media files, and
 * broadcasts "DoctorScheduleDetailSaved". New photos live in a "temp" folder and are deleted when
 * removed or when the user leaves without saving.
 */
using AutoMapper;
using Autofac;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Command = Xamarin.Forms.Command;
using PhotoSize = Plugin.Media.Abstractions.PhotoSize;

namespace DorreRio.ViewModels
{
    public class DoctorScheduleAdditionViewModel : BaseViewModel
    {
        private bool isMorningChecked;
        private bool isEveningChecked;
        private Color takePictureColor;
        private bool showSaveControls;
        private bool canTakePicture = true;
        private bool canDeletePictures;
        private bool isEmptyPictureTextVisible = true;
        private DoctorScheduleDaysDto selectedSchedule;

        /// <summary>
        /// Starts as an empty DTO so the new-entry constructor can set its Title before anything
        /// else runs.
        /// </summary>
        private DoctorAdditionScheduleDto doctorAdditionSchedule = new DoctorAdditionScheduleDto();



        private ICommand saveCommand;
        private ICommand takePictureCommand;
        private ICommand deletePictureCommand;
        private ICommand pictureTappedCommand;
        private ICommand navigateBackCommand;


        private readonly IDoctorScheduleDayRepository _doctorScheduleRepository;
        private readonly IMapper _mapper;
        private readonly IDialogService _dialogService;
        private readonly IPermissionService _permissionService;
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Photos shown on the page. TakePictureAction stops adding once five are present.
        /// </summary>
        public ObservableCollectionFast<MediaFileDto> MediaFiles { get; private set; } = new ObservableCollectionFast<MediaFileDto>();
        public ObservableCollectionFast<DoctorScheduleDaysDto> Schedules { get; private set; } = new ObservableCollectionFast<DoctorScheduleDaysDto>();

        /// <summary>
        /// This setter and IsEveningChecked act like a radio pair. Setting one to true sets the
        /// other to false and records its CallType. Setting one to false leaves CallType as it was.
        /// Example: IsMorningChecked = true sets IsEveningChecked to false (whose setter then skips
        /// its own branch) and sets CallType to Morning.
        /// </summary>
        public bool IsMorningChecked
        {
            get => isMorningChecked;
            set
            {
                if (value)
                {
                    IsEveningChecked = false;
                    DoctorAdditionSchedule.CallType = CallType.Morning;

                }
                SetProperty(ref isMorningChecked, value);
            }
        }
        public bool IsEveningChecked
        {
            get => isEveningChecked;
            set
            {
                if (value)
                {
                    IsMorningChecked = false;
                    DoctorAdditionSchedule.CallType = CallType.Evening;
                }
                SetProperty(ref isEveningChecked, value);
            }
        }
        public bool CanTakePicture
        {
            get => canTakePicture;
            set
            {
                SetProperty(ref canTakePicture, value);
                // The button color follows the flag: gray when disabled, otherwise the
                // application's "AccentColor" resource.
                TakePictureColor = !value ? Color.Gray : (Color)Application.Current.Resources["AccentColor"];
            }
        }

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

        public bool ShowSaveControls
        {
            get => showSaveControls;
            set => SetProperty(ref showSaveControls, value);
        }

        public bool CanDeletePictures
        {
            get => canDeletePictures;
            set => SetProperty(ref canDeletePictures, value);
        }

        public DoctorScheduleDaysDto SelectedSchedule
        {
            get => selectedSchedule;
            set => SetProperty(ref selectedSchedule, value);
        }
        public DoctorAdditionScheduleDto DoctorAdditionSchedule
        {
            get => doctorAdditionSchedule;
            set => SetProperty(ref doctorAdditionSchedule, value);
        }

        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));
        public ICommand TakePictureCommand => takePictureCommand ?? (takePictureCommand = new Command(TakePictureAction));
        public ICommand DeletePictureCommand => deletePictureCommand ?? (deletePictureCommand = new Command<MediaFileDto>(DeletePictureAction));
        public ICommand PictureTappedCommand => pictureTappedCommand ?? (pictureTappedCommand = new Command<MediaFileDto>(PictureTappedAction));
        public ICommand NavigateBackCommand => navigateBackCommand ?? (navigateBackCommand = new Command(NavigateBackAction));


        /// <summary>
        /// Used for a new entry: the week title becomes the DTO's Title, and taking photos,
        /// deleting and saving are all enabled.
        /// </summary>
        public DoctorScheduleAdditionViewModel(IDoctorScheduleDayRepository doctorScheduleRepository,
                                               IMapper mapper,
                                               IDialogService dialogService,
                                               IPermissionService permissionService,
                                               string weekTitle,
                                               INavigationService navigationService,
                                               ISessionService sessionService) : base(navigationService)
        {
            Title = "Doctor - Add Schedule";
            _doctorScheduleRepository = doctorScheduleRepository;
            _mapper = mapper;
            _dialogService = dialogService;
            _permissionService = permissionService;
            _sessionService = sessionService;


            DoctorAdditionSchedule.Title = weekTitle;

            CanTakePicture = true;
            ShowSaveControls = true;
            CanDeletePictures = true;

            InitializeMessageCenter();
        }

        /// <summary>
        /// Used for an existing entry. The dialog service parameter shares the field's name, so the
        /// field is assigned through this.
        /// </summary>
        public DoctorScheduleAdditionViewModel(IDoctorScheduleDayRepository doctorScheduleRepository,
                                               IMapper mapper,
                                               IDialogService _dialogService,
                                               IPermissionService permissionService,
                                               DoctorAdditionScheduleDto scheduleDto,
                                               INavigationService navigationService,
                                               ISessionService sessionService) : base(navigationService)
        {
            Title = "Doctor - Add Schedule";
            _doctorScheduleRepository = doctorScheduleRepository;
            _mapper = mapper;
            this._dialogService = _dialogService;
            _permissionService = permissionService;
            _sessionService = sessionService;

            // The working DTO comes from the mapper, and photos and radio state are derived from
            // it afterwards.
            DoctorAdditionSchedule = _mapper.Map<DoctorAdditionScheduleDto>(scheduleDto);

            // Runs after the mapping because it reads Pictures and MediaFiles from the mapped DTO.
            InitializePictures();

            // If CallType is neither Morning nor Evening, both boxes stay unchecked and validation
            // later asks for a call type.
            IsMorningChecked = scheduleDto.CallType == CallType.Morning;
            IsEveningChecked = scheduleDto.CallType == CallType.Evening;

            // A read-only schedule hides saving and blocks adding or deleting photos.
            CanTakePicture = !scheduleDto.IsReadOnly;
            ShowSaveControls = !scheduleDto.IsReadOnly;
            CanDeletePictures = !scheduleDto.IsReadOnly;

            InitializeMessageCenter();
        }

        [Obsolete]
        public override Task InitializeAsync()
        {
            // Both loads start here and continue after this method returns; the returned task does
            // not wait for them.
            InitializeScheduleCollectionAsync();
            IntializeMapAsync();
            return Task.CompletedTask;
        }

        [Obsolete]
        private async Task IntializeMapAsync()
        {
            // With geolocation disabled in the session configuration, no map messages are sent at
            // all.
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return;
            }


            // A previously picked position, if both coordinates parse, gets its marker before the
            // current position is worked out.
            Position? selectedPosition = GetSelectedPosition();

            if (selectedPosition.HasValue)
            {
                MessagingCenter.Send(this, "SetMapMarker", selectedPosition.Value);
            }


            // There are three cases. An editable entry with location enabled and allowed takes a
            // fresh device fix and stores it in the DTO. A read-only entry uses the stored current
            // position. An editable entry without location access returns without centering the
            // map.
            Position currentPosition = new Position();

            if (!DoctorAdditionSchedule.IsReadOnly && await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {

                Location location = await GeoLocationHelper.Instance.GetPositionAsync();
                currentPosition = new Position(location.Latitude, location.Longitude);

                // Stored as strings so GetSavedCurrentPosition can parse them back when the entry
                // is later opened read-only.
                DoctorAdditionSchedule.CurrentLatitude = currentPosition.Latitude.ToString();
                DoctorAdditionSchedule.CurrentLongitude = currentPosition.Longitude.ToString();
            }
            else if (DoctorAdditionSchedule.IsReadOnly)
            {
                currentPosition = GetSavedCurrentPosition().Value;
            }
            else if (!await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {
                return;
            }

            // The page centers the map on the current position and places a marker there.
            MessagingCenter.Send(this, "SetMapCenter", currentPosition);
            MessagingCenter.Send(this, "SetMapMarker", currentPosition);

        }

        private void InitializeMessageCenter()
        {
            // Every schedule page sends "MapClicked"; only the one showing this view model opens
            // the picker, or each earlier schedule still subscribed would open one too.
            MessagingCenter.Subscribe<DoctorScheduleAdditionPage>(this, "MapClicked", (sender) =>
            {
                if (sender.BindingContext == this)
                    MapClickedAction();
            });

            // Picker results overwrite the selected position. SaveAction unsubscribes this handler
            // so a saved entry stops taking later picks.
            MessagingCenter.Subscribe<MapPositionSelectViewModel, Position?>(this, "MapPositionSelected", (sender, position) =>
            {
                UpdateMapMarker(position);
            });
        }

        private async Task InitializeScheduleCollectionAsync()
        {
            // Appends to Schedules without clearing it first.
            var scheduleList = await _doctorScheduleRepository.GetAllAsync();
            Schedules.AddRange(_mapper.Map<IEnumerable<DoctorScheduleDaysDto>>(scheduleList));

            if (!string.IsNullOrEmpty(DoctorAdditionSchedule?.ScheduleId))
            {
                // Preselects the day whose DayId equals the stored ScheduleId. SelectedSchedule
                // stays null if none matches.
                SelectedSchedule = Schedules.FirstOrDefault(sd => sd.DayId == DoctorAdditionSchedule.ScheduleId);
            }
        }

        private void InitializePictures()
        {
            // Saved Pictures take priority. Each name is resolved under MyDocuments/ImagesUp, e.g.
            // PictureName "a.jpg" becomes ".../ImagesUp/a.jpg". Only when there are no saved
            // pictures are the DTO's MediaFiles reused.
            if (DoctorAdditionSchedule.Pictures.Any())
            {
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"ImagesUp");

                foreach (DoctorAdditionSchedulePictureDto sp in DoctorAdditionSchedule.Pictures)
                {
                    var fileName = sp.PictureName;
                    var filePath = path + "/" + fileName;
                    MediaFiles.Add(new MediaFileDto(fileName, filePath));
                }
            }
            else if (DoctorAdditionSchedule.MediaFiles.Any())
            {
                MediaFiles.AddRange(DoctorAdditionSchedule.MediaFiles.Select(x=>x));
            }
            IsEmptyPictureTextVisible = !MediaFiles.Any();
            // The camera color turns gray once five or more photos are present, matching the limit
            // in TakePictureAction.
            TakePictureColor = MediaFiles.Count < 5 ? (Color)Application.Current.Resources["AccentColor"] : Color.Gray;
            OnPropertyChanged(nameof(MediaFiles));
        }

        /// <summary>
        /// Returns a position only when both selected coordinates are non-empty and parse as
        /// doubles, e.g. "12.5" and "" gives null.
        /// </summary>
        private Position? GetSelectedPosition()
        {
            if (!string.IsNullOrEmpty(DoctorAdditionSchedule.SelectedLatitude) &&
                !string.IsNullOrEmpty(DoctorAdditionSchedule.SelectedLongitude) &&
                double.TryParse(DoctorAdditionSchedule.SelectedLatitude, out double latitude) &&
                double.TryParse(DoctorAdditionSchedule.SelectedLongitude, out double longitude))
            {
                return new Position(latitude, longitude);
            }
            return null;
        }

        private Position? GetSavedCurrentPosition()
        {
            if (!string.IsNullOrEmpty(DoctorAdditionSchedule.CurrentLatitude) &&
                !string.IsNullOrEmpty(DoctorAdditionSchedule.CurrentLongitude) &&
                double.TryParse(DoctorAdditionSchedule.CurrentLatitude, out double latitude) &&
                double.TryParse(DoctorAdditionSchedule.CurrentLongitude, out double longitude))
            {
                return new Position(latitude, longitude);
            }

            return null;
        }

        private void UpdateMapMarker(Position? position)
        {
            // Coordinates are stored with ToString, so they follow the current culture's number
            // format, the same way double.TryParse reads them back. A cleared pick (null) clears
            // them, and the default Position it sends clears the marker.
            DoctorAdditionSchedule.SelectedLatitude = position?.Latitude.ToString();
            DoctorAdditionSchedule.SelectedLongitude = position?.Longitude.ToString();
            MessagingCenter.Send(this, "SetMapMarker", position.GetValueOrDefault());
        }


        /// <summary>
        /// Collects every failure instead of stopping at the first, so SaveAction can show all
        /// messages in one dialog.
        /// </summary>
        private ValidationResult ValidateData()
        {
            var validationResult = new ValidationResult();

            if (!doctorAdditionSchedule.CallType.HasValue)
            {
                validationResult.AddError(nameof(CallType), "Call Type can't left blank");
            }

            if (SelectedSchedule == null)
            {
                validationResult.AddError(nameof(SelectedSchedule), "Schedule can't left blank");
            }

            if (string.IsNullOrEmpty(doctorAdditionSchedule.WorkingArea))
            {
                validationResult.AddError(nameof(doctorAdditionSchedule.WorkingArea), "Working Area can't left blank");
            }

            if (!MediaFiles.Any())
            {
                validationResult.AddError(nameof(MediaFiles), "At lease 1 picture is required");
            }

            return validationResult;
        }

        /// <summary>
        /// Camera permission is asked for before storage. The first refusal throws, and
        /// TakePictureAction's catch ends the attempt.
        /// </summary>
        private async Task EnsurePermissionsGranted()
        {
            if (!await _permissionService.RequirePermissionAsync<Permissions.Camera>("Need camera permission to capture image"))
            {
                throw new PermissionRequiredException<Permissions.Camera>();
            }

            if (!await _permissionService.RequirePermissionAsync<Permissions.StorageWrite>("Need storage permission to store images"))
            {
                throw new PermissionRequiredException<Permissions.StorageWrite>();
            }
        }

        /// <summary>
        /// Read-only entries open the picker with up to two labeled markers, the selected and the
        /// sensor position, passed as the "positions" named parameter. Editable entries pass the
        /// selected position, or a default Position when none parses.
        /// </summary>
        private void MapClickedAction()
        {
            if (DoctorAdditionSchedule.IsReadOnly)
            {
                Position? selectedPosition = GetSelectedPosition();
                Position? currentPosition = GetSavedCurrentPosition();
                var positions = new List<MapMarkerDetailDto>();

                if (selectedPosition.HasValue)
                {
                    positions.Add(new MapMarkerDetailDto("Selected Position", selectedPosition.Value));
                }

                if (currentPosition.HasValue)
                {
                    positions.Add(new MapMarkerDetailDto("Sensor Position", currentPosition.Value));
                }

                _navigationService.NavigateToAsync<MapPositionSelectViewModel>(new List<NamedParameter>() { new NamedParameter("positions", positions) });
            }
            else
            {
                Position? position = GetSelectedPosition();
                // In this branch the entry is editable, so the flag passed is always true.
                _navigationService.NavigateToAsync<MapPositionSelectViewModel>(position.GetValueOrDefault(), !DoctorAdditionSchedule.IsReadOnly);
            }
        }


        private async void SaveAction()
        {
            ValidationResult validationResult = ValidateData();

            if (!validationResult.IsValid)
            {
                _dialogService.ShowError(string.Join(Environment.NewLine, validationResult.GetValidationErrors()), "Validation Failed", "Ok");
                return;
            }

            // A new GUID is assigned only on the first save, so saving again keeps the same
            // identity.
            if (doctorAdditionSchedule.DoctorAdditionScheduleUuid == default)
            {
                doctorAdditionSchedule.DoctorAdditionScheduleUuid = Guid.NewGuid();
            }

            doctorAdditionSchedule.IsActive = true;

            // Validation has already rejected a null SelectedSchedule, so DayId can be read here.
            doctorAdditionSchedule.ScheduleId = SelectedSchedule.DayId;

            // UpdatedAt changes on every save, while CreatedAt is set only while it is still
            // default.
            doctorAdditionSchedule.UpdatedAt = DateTime.Now;
            if (doctorAdditionSchedule.CreatedAt == default)
            {
                doctorAdditionSchedule.CreatedAt = DateTime.Now;

            }

            // The DTO's media list is replaced by the page's current photos, not merged with them.
            doctorAdditionSchedule.MediaFiles.Clear();

            doctorAdditionSchedule.MediaFiles.AddRange(MediaFiles.Select(x => x));

            // The message must be sent before navigating back so the listener receives the
            // schedule while this page still exists. The saved schedule then takes no later map
            // picks, which belong to another schedule's page.
            MessagingCenter.Send(this, "DoctorScheduleDetailSaved", doctorAdditionSchedule);
            MessagingCenter.Unsubscribe<MapPositionSelectViewModel, Position?>(this, "MapPositionSelected");
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }
        private async void TakePictureAction()
        {

            try
            {
                // A sixth photo is refused before any permission prompt is shown.
                if (MediaFiles.Count >= 5)
                {
                    return;
                }

                await EnsurePermissionsGranted();

                // Photos are compressed to quality 40 and scaled so the longer side is at most
                // 1920 pixels.
                var options = new ImageOptions()
                {
                    CompressionQuality = 40,
                    MaxWidthHeight = 1920,
                };

                IMedia mediaFileSource = CrossMedia.Current;

                var mediaOptions = new StoreCameraMediaOptions()
                {
                    CompressionQuality = options.CompressionQuality,
                    MaxWidthHeight = options.MaxWidthHeight,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    AllowCropping = true,
                    Name = Guid.NewGuid().ToString("N") + ".jpg"
                };


                // A null result, such as when the user cancels the camera, adds nothing.
                var file = await mediaFileSource.TakePhotoAsync(mediaOptions).ConfigureAwait(true);
                if (file != null)
                {
                    string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"temp");

                    var fileName = System.IO.Path.GetFileName(file.Path);
                    var filePath = path + "/" + fileName;

                    // CreateDirectory does nothing if the folder already exists. The photo is then
                    // moved into the "temp" folder, and that new path is what the list records.
                    Directory.CreateDirectory(path);
                    File.Move(file.Path, filePath);


                    MediaFiles.Add(new MediaFileDto(fileName, filePath));

                    TakePictureColor = MediaFiles.Count < 5 ? (Color)Application.Current.Resources["AccentColor"] : Color.Gray;

                    // At least one photo now exists, so the empty-list text is hidden.
                    IsEmptyPictureTextVisible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void DeletePictureAction(MediaFileDto mediaFile)
        {
            // A photo taken on this page is removed from disk before it leaves the list; one the
            // schedule held when the page opened stays on disk, as the schedule keeps it until saved.
            if (!IsSavedPicture(mediaFile))
                File.Delete(mediaFile.FilePath);
            MediaFiles.Remove(mediaFile);

            // Removing the last photo shows the empty-list text again.
            if (!MediaFiles.Any())
            {
                IsEmptyPictureTextVisible = true;
            }
        }

        // True for a photo the schedule already held when this page opened.
        private bool IsSavedPicture(MediaFileDto mediaFile) =>
            DoctorAdditionSchedule.Pictures.Any(p => p.PictureName == mediaFile.FileName) || DoctorAdditionSchedule.MediaFiles.Contains(mediaFile);

        private void PictureTappedAction(MediaFileDto mediaFile)
        {
        }


        private async void NavigateBackAction()
        {
            // Read-only entries have nothing to lose, so they go back without a prompt.
            if (DoctorAdditionSchedule.IsReadOnly)
            {
                await _navigationService.NavigateBackAsync().ConfigureAwait(false);
                return;
            }

            // Leaving an editable schedule asks for confirmation. On yes, the photo files taken on
            // this page are deleted; ones loaded from an earlier save stay.
            var isNavigate = await _dialogService.ShowMessage("Any unsaved changes will be lost, are you sure you want to go back?", "Warning!", "Yes", "No");

            if (isNavigate)
            {
                if (MediaFiles.Any())
                {
                    // Only photos not held by the schedule when the page opened are deleted.
                    foreach (var file in MediaFiles.Where(f => !IsSavedPicture(f)))
                    {
                        File.Delete(file.FilePath);
                    }
                }

                await _navigationService.NavigateBackAsync().ConfigureAwait(false);
            }
        }
    }
}
