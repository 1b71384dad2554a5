/*
 * A Xamarin.Forms view model for the form that creates or edits a doctor entry with up to four
 * weekly schedules. It fills eight lookup lists from repositories and preselects the entries whose
 * ids are already stored on DoctorAddition. It keeps a working schedule list that
 * DoctorScheduleAdditionViewModel updates through MessagingCenter. Saving checks every required
 * field and copies the selections and schedules into DoctorAddition. It then moves picture files
 * into one folder, writes the entity with its children through the addition repository, starts an
 * upload when online, and navigates back. DoctorAddition must be set by a constructor before
 * InitializeAsync runs, because each lookup loader matches against its ids.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    /// <summary>
    /// Backs both the blank "add" form and the view of an existing entry. The constructor used
    /// decides which controls show and whether the entry is read-only.
    /// </summary>
    public class DoctorAdditionViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected collaborators, assigned once in either constructor. The eight lookup
        /// repositories each feed one picker collection; the addition repository stores the entry
        /// itself.
        /// </summary>
        private readonly IMapper _mapper;
        private readonly IDoctorSpecialtyRepository _doctorSpecialtyRepository;
        private readonly IDoctorCityRepository _doctorCityRepository;
        private readonly IDoctorDesignationRepository _doctorDesignationRepository;
        private readonly IDoctorQualificationRepository _doctorQualificationRepository;
        private readonly IDoctorClassRepository _doctorClassRepository;
        private readonly IDoctorStyleRepository _doctorStyleRepository;
        private readonly IDoctorWeightageRepository _doctorWeightageRepository;
        private readonly IDialogService _dialogService;
        private readonly ISessionService _sessionService;
        private readonly IDoctorManagementRepository _doctorManagementRepository;
        private readonly IDoctorAdditionRepository _doctorAdditionRepository;
        private readonly IDoctorPracticeTypeRepository _doctorPracticeTypeRepository;

        /// <summary>
        /// Backing flag for the male radio option; kept mutually exclusive with isFemaleChecked by
        /// the two setters.
        /// </summary>
        private bool isMaleChecked;

        public bool IsMaleChecked
        {
            get { return isMaleChecked; }
            set
            {
                // Checking one gender unchecks the other and writes the gender into
                // DoctorAddition. For example, setting IsMaleChecked to true sets IsFemaleChecked
                // to false; that nested call skips its own branch because the value is false, so
                // there is no loop. Unchecking leaves DoctorAddition.Gender unchanged.
                if (value)
                {
                    IsFemaleChecked = false;
                    DoctorAddition.Gender = Enums.Gender.Male;
                }
                SetProperty(ref isMaleChecked, value);
            }
        }

        private bool isFemaleChecked;

        public bool IsFemaleChecked
        {
            get { return isFemaleChecked; }
            set
            {
                if (value)
                {
                    IsMaleChecked = false;
                    DoctorAddition.Gender = Enums.Gender.Female;
                }
                SetProperty(ref isFemaleChecked, value);
            }
        }

        /// <summary>
        /// Starts true, but the field initializer bypasses the setter, so AddScheduleColor stays at
        /// its default until CanAddSchedule is assigned through the property.
        /// </summary>
        private bool canAddSchedule = true;

        public bool CanAddSchedule
        {
            get { return canAddSchedule; }
            set
            {
                // The add-schedule colour follows the flag: gray when adding is blocked, otherwise
                // the "AccentColor" entry from the application resources, which must therefore
                // exist there.
                SetProperty(ref canAddSchedule, value);
                if (value == false)
                {
                    AddScheduleColor = Color.Gray;
                    return;
                }
                AddScheduleColor = (Color)Application.Current.Resources["AccentColor"];
            }
        }

        /// <summary>
        /// Drives the "no schedules" hint. It is set true when the last schedule is deleted and
        /// false once any schedule is added or updated.
        /// </summary>
        private bool isNoScheduleTextVisible = true;

        public bool IsNoScheduleTextVisible
        {
            get { return isNoScheduleTextVisible; }
            set
            {
                SetProperty(ref isNoScheduleTextVisible, value);
            }
        }

        /// <summary>
        /// Save controls and approval controls are shown as alternatives. The existing-entry
        /// constructor sets them to opposite values; the blank-form constructor only sets
        /// ShowSaveControls.
        /// </summary>
        private bool showSaveControls;

        public bool ShowSaveControls
        {
            get
            {
                return showSaveControls;
            }
            set
            {
                SetProperty(ref showSaveControls, value);
            }
        }

        private bool showApprovalControls;

        public bool ShowApprovalControls
        {
            get
            {
                return showApprovalControls;
            }
            set
            {
                SetProperty(ref showApprovalControls, value);
            }
        }

        /// <summary>
        /// Text form of DoctorAddition.ApprovalState, set only by the existing-entry constructor.
        /// </summary>
        private string approvalStatusLabel;

        public string ApprovalStatusLabel
        {
            get { return approvalStatusLabel; }
            set
            {
                SetProperty(ref approvalStatusLabel, value);
            }
        }

        private Color addScheduleColor;

        public Color AddScheduleColor
        {
            get { return addScheduleColor; }
            set { SetProperty(ref addScheduleColor, value); }
        }

        private bool canDeleteSchedule;

        public bool CanDeleteSchedule
        {
            get
            {
                return canDeleteSchedule;
            }
            set
            {
                SetProperty(ref canDeleteSchedule, value);
            }
        }

        /// <summary>
        /// Starts as an empty DTO so that the gender setters and the blank-form constructor can
        /// write to it before anything else is assigned.
        /// </summary>
        private DoctorAdditionDto doctorAddition = new DoctorAdditionDto();

        public DoctorAdditionDto DoctorAddition
        {
            get
            {
                return doctorAddition;
            }
            set
            {
                SetProperty(ref doctorAddition, value);
            }
        }

        /// <summary>
        /// Lookup lists for the pickers. Each one is replaced wholesale by its
        /// Initialize…CollectionAsync loader through Reset, sorted by display text.
        /// </summary>
        public ObservableCollectionFast<DoctorSpecialtyDto> Specialties { get; private set; } = new ObservableCollectionFast<DoctorSpecialtyDto>();

        public ObservableCollectionFast<DoctorCityDto> Cities { get; private set; } = new ObservableCollectionFast<DoctorCityDto>();

        public ObservableCollectionFast<DoctorDesignationDto> Designations { get; private set; } = new ObservableCollectionFast<DoctorDesignationDto>();

        public ObservableCollectionFast<DoctorQualificationDto> Qualifications { get; private set; } = new ObservableCollectionFast<DoctorQualificationDto>();

        public ObservableCollectionFast<DoctorClassDto> Classes { get; private set; } = new ObservableCollectionFast<DoctorClassDto>();

        public ObservableCollectionFast<DoctorStyleDto> Styles { get; private set; } = new ObservableCollectionFast<DoctorStyleDto>();

        public ObservableCollectionFast<DoctorWeightageDto> Weightages { get; private set; } = new ObservableCollectionFast<DoctorWeightageDto>();

        public ObservableCollectionFast<DoctorPracticeTypeDto> PracticeTypes { get; private set; } = new ObservableCollectionFast<DoctorPracticeTypeDto>();

        /// <summary>
        /// Working list of schedules shown on the form. Edits go here first and are copied into
        /// DoctorAddition.Schedules only when SaveAction runs.
        /// </summary>
        public ObservableCollectionFast<DoctorAdditionScheduleDto> DoctorScheduleCollection { get; private set; } = new ObservableCollectionFast<DoctorAdditionScheduleDto>();

        /// <summary>
        /// The Selected… properties are the pickers' current choices. ValidateData checks them for
        /// null, and SaveAction copies their ids into DoctorAddition.
        /// </summary>
        private DoctorCityDto selectedCity;

        public DoctorCityDto SelectedCity
        {
            get { return selectedCity; }
            set { SetProperty(ref selectedCity, value); }
        }

        private DoctorSpecialtyDto selectedSpecialty;

        public DoctorSpecialtyDto SelectedSpecialty
        {
            get { return selectedSpecialty; }
            set { SetProperty(ref selectedSpecialty, value); }
        }

        private DoctorDesignationDto selectedDesignation;

        public DoctorDesignationDto SelectedDesignation
        {
            get { return selectedDesignation; }
            set { SetProperty(ref selectedDesignation, value); }
        }

        private DoctorQualificationDto selectedQualification;

        public DoctorQualificationDto SelectedQualification
        {
            get { return selectedQualification; }
            set { SetProperty(ref selectedQualification, value); }
        }

        private DoctorClassDto selectedClass;

        public DoctorClassDto SelectedClass
        {
            get { return selectedClass; }
            set { SetProperty(ref selectedClass, value); }
        }

        private DoctorPracticeTypeDto selectedPracticeType;

        public DoctorPracticeTypeDto SelectedPracticeType
        {
            get { return selectedPracticeType; }
            set { SetProperty(ref selectedPracticeType, value); }
        }

        private DoctorStyleDto selectedStyle;

        public DoctorStyleDto SelectedStyle
        {
            get { return selectedStyle; }
            set { SetProperty(ref selectedStyle, value); }
        }

        private DoctorWeightageDto selectedWeightage;

        public DoctorWeightageDto SelectedWeightage
        {
            get { return selectedWeightage; }
            set { SetProperty(ref selectedWeightage, value); }
        }

        /// <summary>
        /// Constructor for a new, blank entry: it leaves ApprovalState and ShowApprovalControls
        /// untouched and lets the user edit.
        /// </summary>
        public DoctorAdditionViewModel(IMapper mapper,
            IDoctorSpecialtyRepository doctorSpecialtyRepository,
            IDoctorCityRepository doctorCityRepository,
            IDoctorDesignationRepository doctorDesignationRepository,
            IDoctorQualificationRepository doctorQualificationRepository,
            IDoctorClassRepository doctorClassRepository,
            IDoctorStyleRepository doctorStyleRepository,
            IDoctorWeightageRepository doctorWeightageRepository,
            IDialogService dialogService,
            ISessionService sessionService,
            IDoctorManagementRepository doctorManagementRepository,
            IDoctorAdditionRepository doctorAdditionRepository,
            IDoctorPracticeTypeRepository doctorPracticeTypeRepository,
            INavigationService navigationService)
            : base(navigationService)
        {
            Title = "Doctor - Add";
            _mapper = mapper;
            _doctorSpecialtyRepository = doctorSpecialtyRepository;
            _doctorCityRepository = doctorCityRepository;
            _doctorDesignationRepository = doctorDesignationRepository;
            _doctorQualificationRepository = doctorQualificationRepository;
            _doctorClassRepository = doctorClassRepository;
            _doctorStyleRepository = doctorStyleRepository;
            _doctorWeightageRepository = doctorWeightageRepository;
            _dialogService = dialogService;
            _sessionService = sessionService;
            _doctorManagementRepository = doctorManagementRepository;
            _doctorAdditionRepository = doctorAdditionRepository;
            _doctorPracticeTypeRepository = doctorPracticeTypeRepository;
            var currentDate = System.DateTime.Now;
            // Defaults the special occasion date to the first day of the current month at
            // midnight. For example, a form opened on the 17th of a month gets day 1 of that
            // month.
            DoctorAddition.SpecialOccasionDate = new DateTime(currentDate.Year, currentDate.Month, 1);
            // Assigned through the property so the setter also sets AddScheduleColor to the accent
            // colour.
            CanAddSchedule = true;
            CanDeleteSchedule = true;
            // Save controls appear only when the session user's level code equals "07"; any other
            // level sees neither save nor approval controls on a new entry.
            ShowSaveControls = _sessionService.CurrentUser.LevelCode == "07";
            InitializeMessageCenter();
        }

        /// <summary>
        /// Constructor for opening an existing entry. The user's level code decides between
        /// editing, where save controls show, and reviewing, where approval controls show and the
        /// form is read-only.
        /// </summary>
        public DoctorAdditionViewModel(IMapper mapper,
            IDoctorSpecialtyRepository doctorSpecialtyRepository,
            IDoctorCityRepository doctorCityRepository,
            IDoctorDesignationRepository doctorDesignationRepository,
            IDoctorQualificationRepository doctorQualificationRepository,
            IDoctorClassRepository doctorClassRepository,
            IDoctorStyleRepository doctorStyleRepository,
            IDoctorWeightageRepository doctorWeightageRepository,
            IDialogService dialogService,
            ISessionService sessionService,
            IDoctorManagementRepository doctorManagementRepository,
            IDoctorAdditionRepository doctorAdditionRepository,
            IDoctorPracticeTypeRepository doctorPracticeTypeRepository,
            DoctorAdditionDto doctorDto,
            INavigationService navigationService) : base(navigationService)
        {
            Title = "Doctor - Add";
            _mapper = mapper;
            _doctorSpecialtyRepository = doctorSpecialtyRepository;
            _doctorCityRepository = doctorCityRepository;
            _doctorDesignationRepository = doctorDesignationRepository;
            _doctorQualificationRepository = doctorQualificationRepository;
            _doctorClassRepository = doctorClassRepository;
            _doctorStyleRepository = doctorStyleRepository;
            _doctorWeightageRepository = doctorWeightageRepository;
            _dialogService = dialogService;
            _sessionService = sessionService;
            _doctorManagementRepository = doctorManagementRepository;
            _doctorAdditionRepository = doctorAdditionRepository;
            _doctorPracticeTypeRepository = doctorPracticeTypeRepository;

            var levelCode = _sessionService.CurrentUser.LevelCode;

            // The read-only flag is written onto the incoming DTO before the map call, so the
            // source being mapped already carries it. EditScheduleAction later reads it from
            // DoctorAddition.
            doctorDto.IsReadOnly = levelCode != "07";
            this.ShowSaveControls = !doctorDto.IsReadOnly;
            this.ShowApprovalControls = doctorDto.IsReadOnly;
            this.CanDeleteSchedule = !doctorDto.IsReadOnly;
            // Adding stays possible only when editable and under the four-schedule cap. For
            // example, an editable entry with 3 schedules gives true, and one with 4 gives false.
            // doctorDto.Schedules must be non-null here.
            this.CanAddSchedule = !doctorDto.IsReadOnly && doctorDto.Schedules.Count < 4;
            this.IsNoScheduleTextVisible = !doctorDto.Schedules.Any();
            // From here on the form works on the mapped DoctorAddition, not on the doctorDto that
            // was passed in.
            this.DoctorAddition = _mapper.Map<DoctorAdditionDto>(doctorDto);

            if (this.DoctorAddition.Schedules.Any())
            {
                // Copies the stored schedules into the observable list so the form can show them
                // and MessagingCenter updates can merge into them.
                this.DoctorScheduleCollection.AddRange(this.DoctorAddition.Schedules);
            }

            // Maps the approval state to its label; any state other than these three leaves
            // ApprovalStatusLabel null.
            switch (DoctorAddition.ApprovalState)
            {
                case ApprovalState.None:
                    this.ApprovalStatusLabel = "Pending";
                    break;
                case ApprovalState.Approved:
                    this.ApprovalStatusLabel = "Approved";
                    break;
                case ApprovalState.Rejected:
                    this.ApprovalStatusLabel = "Rejected";
                    break;
            }

            // Restores the radio buttons from the stored gender; if Gender is null both stay
            // unchecked. Each setter writes the same gender back into DoctorAddition, which leaves
            // it unchanged.
            this.IsMaleChecked = doctorDto.Gender == Gender.Male;
            this.IsFemaleChecked = doctorDto.Gender == Gender.Female;

            // Subscribing in the constructor means schedule updates are received from the moment
            // the view model exists, before InitializeAsync.
            InitializeMessageCenter();
        }

        /// <summary>
        /// Starts all eight lookup loads without awaiting them and returns an already completed
        /// task. The loads run side by side, and each sets its own selection whenever its
        /// repository call finishes.
        /// </summary>
        public override Task InitializeAsync()
        {
            InitializeSpecialtyCollectionAsync();
            InitializeCityCollectionAsync();
            InitializeDesignationCollectionAsync();
            InitializeQualificationCollectionAsync();
            InitializeClassCollectionAsync();
            InitializeStyleCollectionAsync();
            InitializeWeightageCollectionAsync();
            InitializePracticeTypeCollectionAsync();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Registers this instance for schedules saved on the schedule detail page. Each message is
        /// merged into DoctorScheduleCollection, then the add button state is recomputed from the
        /// new count.
        /// </summary>
        private void InitializeMessageCenter()
        {
            // receive the scheduleDetailDto from schedule addition view model
            MessagingCenter.Subscribe<DoctorScheduleAdditionViewModel, DoctorAdditionScheduleDto>(this, "DoctorScheduleDetailSaved",
                (sender, dto) =>
                {
                    UpdateScheduleDetailItem(dto);
                    UpdateAddScheduleDetailButton();
                });
        }

        private void UpdateAddScheduleDetailButton()
        {
            // enable add schedule button if the number of schedule items is less than 4
            CanAddSchedule = DoctorScheduleCollection.Count < 4;
        }

        private IEnumerable<string> GetAvailableScheduleWeeks()
        {
            // Returns the week titles not yet used by any schedule, in the order of this array,
            // using an exact string match. For example, schedules titled "Week 1" and "Week 3"
            // leave "Week 2" and "Week 4".
            var availableWeeks = new[]
            {
                "Week 1",
                "Week 2",
                "Week 3",
                "Week 4"
            }.Except(DoctorScheduleCollection.OrderBy(sd => sd.Title).Select(sd => sd.Title));

            return availableWeeks;
        }

        /// <summary>
        /// Schedules are identified by DoctorAdditionScheduleUuid: a known uuid replaces the
        /// matching item in place, and an unknown one is appended.
        /// </summary>
        private void UpdateScheduleDetailItem(DoctorAdditionScheduleDto dto)
        {
            // if the given dto is currently in the collection
            // replace the object with the given dto
            if (DoctorScheduleCollection.Any(sd => sd.DoctorAdditionScheduleUuid == dto.DoctorAdditionScheduleUuid))
            {
                DoctorScheduleCollection.Update(dto, sd => sd.DoctorAdditionScheduleUuid == dto.DoctorAdditionScheduleUuid);
            }
            // if not, add the dto to the collection
            else
            {
                DoctorScheduleCollection.Add(dto);
                // and update the order of schedule
                var sortedDoctorScheduleCollection = DoctorScheduleCollection.OrderBy(sd => sd.Title).ToList();
                DoctorScheduleCollection.Clear();
                DoctorScheduleCollection.AddRange(sortedDoctorScheduleCollection);
            }
            // if one or more scheduleDetails added, hide the text control
            this.IsNoScheduleTextVisible = false;
        }

        /// <summary>
        /// Removes the schedule item passed by the delete command, which is the bound list item
        /// itself, and shows the empty hint when nothing is left.
        /// </summary>
        private void DeleteScheduleDetail(DoctorAdditionScheduleDto detailDto)
        {
            // remove the  detailDto from the collection
            this.DoctorScheduleCollection.Remove(detailDto);

            // if there is no scheduleDetail, show the text control
            if (!this.DoctorScheduleCollection.Any())
            {
                this.IsNoScheduleTextVisible = true;
            }
        }

        /// <summary>
        /// Moves every schedule's media files into an "ImagesUp" folder under the documents
        /// directory and rebuilds each schedule's Pictures list from the file names. It reads
        /// doctorAddition.Schedules, so SaveAction must assign that list from
        /// DoctorScheduleCollection before calling it.
        /// </summary>
        private void MoveAllPictureToProperLocation()
        {
            try
            {
                var mediaDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ImagesUp");
                // CreateDirectory does nothing when the folder already exists, so this is safe to
                // run on every save.
                Directory.CreateDirectory(mediaDirectoryPath);

                foreach (var schedule in doctorAddition.Schedules)
                {
                    // Pictures is emptied and rebuilt so it lists exactly the current MediaFiles,
                    // without entries for files that were removed.
                    schedule.Pictures.Clear();
                    foreach (var picture in schedule.MediaFiles)
                    {
                        // get the file name from the full path
                        var destinationFilePath = mediaDirectoryPath + "/" + picture.FileName;
                        // Files already inside the folder are skipped. For a file named a.jpg the
                        // target is "<documents>/ImagesUp/a.jpg"; if FilePath already equals that
                        // string, nothing is moved and only the picture entry is added. Any
                        // exception ends the moving at that file and is caught below, so the save
                        // continues.
                        if (picture.FilePath != destinationFilePath)
                        {
                            // move the file to my device document location
                            File.Move(picture.FilePath, destinationFilePath);
                            // update the current file path
                            picture.FilePath = destinationFilePath;
                        }
                        schedule.Pictures.Add(new DoctorAdditionSchedulePictureDto(picture.FileName));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks every required field without stopping at the first gap, so the error dialog can
        /// list them all. Each error is keyed by the DoctorAdditionDto property it concerns.
        /// Pickers are checked by their selected object, while text, gender and patient count are
        /// checked on DoctorAddition.
        /// </summary>
        private ValidationResult ValidateData()
        {
            var validations = new ValidationResult();
            if (this.selectedCity == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.CityId), "City can't left blank");
            }

            if (this.selectedClass == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.ClassId), "Class can't left blank");
            }

            if (this.selectedDesignation == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.DesignationId), "Designation can't left blank");
            }

            if (string.IsNullOrEmpty(doctorAddition.DoctorName))
            {
                validations.AddError(nameof(DoctorAdditionDto.DoctorName), "Doctor Name can't left blank");
            }

            if (string.IsNullOrEmpty(doctorAddition.FatherName))
            {
                validations.AddError(nameof(DoctorAdditionDto.FatherName), "Father Name can't left blank");
            }

            if (doctorAddition.Gender == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.Gender), "Gender can't left blank");
            }

            // A patient count of null and a count of 0 are both rejected.
            if (doctorAddition.PatientPerDay == null || doctorAddition.PatientPerDay == 0)
            {
                validations.AddError(nameof(DoctorAdditionDto.PatientPerDay), "Patient per day can't left blank or zero");
            }

            if (this.SelectedQualification == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.QualificationId), "Qualification can't left blank");
            }

            if (this.selectedPracticeType == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.PracticeTypeId), "Practice Type can't left blank");
            }

            if (this.SelectedSpecialty == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.SpecialityId), "Speciality can't left blank");
            }

            if (this.SelectedStyle == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.StyleId), "Style can't left blank");
            }

            if (this.selectedWeightage == null)
            {
                validations.AddError(nameof(DoctorAdditionDto.WeightageId), "Weightage can't left blank");
            }

            return validations;
        }

        /// <summary>
        /// All eight loaders follow one pattern: fetch every row, map it to DTOs, sort by display
        /// text, and replace the list. If DoctorAddition already has an id for that list, the
        /// matching item is reselected. An id with no match leaves the selection null, which
        /// ValidateData then reports.
        /// </summary>
        private async Task InitializeSpecialtyCollectionAsync()
        {
            var specialtyEntities = await _doctorSpecialtyRepository.GetAllAsync();
            var specialtyDtoCollection = _mapper.Map<IEnumerable<DoctorSpecialtyDto>>(specialtyEntities)
                .OrderBy(s => s.Specialty);

            this.Specialties.Reset(specialtyDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.SpecialityId))
            {
                this.SelectedSpecialty =
                    this.Specialties.FirstOrDefault(x => x.SpecialtyId == this.DoctorAddition.SpecialityId);
            }
        }

        /// <summary>
        /// Cities are sorted by City name; a stored CityId reselects its city once the list is
        /// loaded.
        /// </summary>
        private async Task InitializeCityCollectionAsync()
        {
            var cityEntities = await _doctorCityRepository.GetAllAsync();
            var cityDtoCollection = _mapper.Map<IEnumerable<DoctorCityDto>>(cityEntities)
                .OrderBy(c => c.City);

            this.Cities.Reset(cityDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.CityId))
            {
                this.SelectedCity =
                    this.Cities.FirstOrDefault(x => x.CityId == this.DoctorAddition.CityId);
            }
        }

        private async Task InitializeDesignationCollectionAsync()
        {
            var designationEntities = await _doctorDesignationRepository.GetAllAsync();
            var designationDtoCollection = _mapper.Map<IEnumerable<DoctorDesignationDto>>(designationEntities)
                .OrderBy(d => d.Designation);

            this.Designations.Reset(designationDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.DesignationId))
            {
                this.SelectedDesignation =
                    this.Designations.FirstOrDefault(x => x.DesignationId == this.DoctorAddition.DesignationId);
            }
        }

        /// <summary>
        /// The selection here goes through SelectedQualification, and ValidateData checks that same
        /// property.
        /// </summary>
        private async Task InitializeQualificationCollectionAsync()
        {
            var qualificationEntities = await _doctorQualificationRepository.GetAllAsync();
            var qualificationDtoCollection = _mapper.Map<IEnumerable<DoctorQualificationDto>>(qualificationEntities)
                .OrderBy(q => q.Qualification);

            this.Qualifications.Reset(qualificationDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.QualificationId))
            {
                this.SelectedQualification =
                    this.Qualifications.FirstOrDefault(x => x.QualificationId == this.DoctorAddition.QualificationId);
            }
        }

        private async Task InitializeClassCollectionAsync()
        {
            var classEntities = await _doctorClassRepository.GetAllAsync();
            var classDtoCollection = _mapper.Map<IEnumerable<DoctorClassDto>>(classEntities)
                .OrderBy(c => c.Class);

            this.Classes.Reset(classDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.ClassId))
            {
                this.SelectedClass =
                    this.Classes.FirstOrDefault(x => x.ClassId ==  this.DoctorAddition.ClassId);
            }
        }

        private async Task InitializeStyleCollectionAsync()
        {
            var styleEntities = await _doctorStyleRepository.GetAllAsync();
            var styleDtoCollection = _mapper.Map<IEnumerable<DoctorStyleDto>>(styleEntities)
                .OrderBy(s => s.Style);

            this.Styles.Reset(styleDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.StyleId))
            {
                this.SelectedStyle =
                    this.Styles.FirstOrDefault(x => x.StyleId ==  this.DoctorAddition.StyleId);
            }
        }

        private async Task InitializeWeightageCollectionAsync()
        {
            var weightageEntities = await _doctorWeightageRepository.GetAllAsync();
            var weightageDtoCollection = _mapper.Map<IEnumerable<DoctorWeightageDto>>(weightageEntities)
                .OrderBy(w => w.Weightage);

            this.Weightages.Reset(weightageDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.WeightageId))
            {
                this.SelectedWeightage =
                    this.Weightages.FirstOrDefault(x => x.WeightageId ==  this.DoctorAddition.WeightageId);
            }
        }

        /// <summary>
        /// Practice types are sorted by their PracticeType text and matched on PracticeTypeId.
        /// </summary>
        private async Task InitializePracticeTypeCollectionAsync()
        {
            var practiceTypeEntities = await _doctorPracticeTypeRepository.GetAllAsync();
            var practiceTypeDtoCollection = _mapper.Map<IEnumerable<DoctorPracticeTypeDto>>(practiceTypeEntities)
                .OrderBy(w => w.PracticeType);

            this.PracticeTypes.Reset(practiceTypeDtoCollection);

            if (!string.IsNullOrEmpty(this.DoctorAddition.PracticeTypeId))
            {
                this.SelectedPracticeType =
                    this.PracticeTypes.FirstOrDefault(x => x.PracticeTypeId ==  this.DoctorAddition.PracticeTypeId);
            }
        }

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached in its field, so the binding always
        /// gets the same instance.
        /// </summary>
        private ICommand addScheduleCommand;

        public ICommand AddScheduleCommand => addScheduleCommand
            ?? (addScheduleCommand = new Command(AddScheduleAction));

        private ICommand deleteScheduleCommand;

        public ICommand DeleteScheduleCommand => deleteScheduleCommand
            ?? (deleteScheduleCommand = new Command<DoctorAdditionScheduleDto>(DeleteScheduleAction));

        private ICommand editScheduleCommand;

        public ICommand EditScheduleCommand => editScheduleCommand
            ?? (editScheduleCommand = new Command<DoctorAdditionScheduleDto>(EditScheduleAction));

        private ICommand navigateBackCommand;

        public ICommand NavigateBackCommand => navigateBackCommand
            ?? (navigateBackCommand = new Command(NavigateBackAction));

        private ICommand saveCommand;

        public ICommand SaveCommand => saveCommand
            ?? (saveCommand = new Command(SaveAction));

        private ICommand approveCommand;

        public ICommand ApproveCommand => approveCommand
            ?? (approveCommand = new Command(ApproveAction));

        private ICommand rejectCommand;

        public ICommand RejectCommand => rejectCommand
            ?? (rejectCommand = new Command(RejectAction));

        // command actions

        private void AddScheduleAction()
        {
            //navigate to schedule detail page with the first available week
            var availableWeek = GetAvailableScheduleWeeks().First();
            _navigationService.NavigateToAsync<DoctorScheduleAdditionViewModel>(availableWeek);
        }

        /// <summary>
        /// Deleting frees a week, so the add button state is recomputed after the item is removed.
        /// </summary>
        private void DeleteScheduleAction(DoctorAdditionScheduleDto scheduleDto)
        {
            // remove scheduleDetail from the list
            DeleteScheduleDetail(scheduleDto);
            
            // enable add schedule button
            UpdateAddScheduleDetailButton();
        }

        private void EditScheduleAction(DoctorAdditionScheduleDto scheduleDto)
        {
            // Copies the entry's read-only flag onto the bound schedule item so the detail page
            // opens in the same mode. This changes the item that is in DoctorScheduleCollection.
            scheduleDto.IsReadOnly = this.DoctorAddition.IsReadOnly;

            //navigate to schedule detail page
            _navigationService.NavigateToAsync<DoctorScheduleAdditionViewModel>(scheduleDto);
        }

        private void NavigateBackAction()
        {
            _navigationService.NavigateBackAsync();
        }

        /// <summary>
        /// Runs as async void from the command. It validates, fills DoctorAddition from the
        /// pickers, session and schedule list, moves pictures, stores locally, starts an upload
        /// when online, then navigates back. An invalid form stops at step 1 and nothing is
        /// written.
        /// </summary>
        private async void SaveAction()
        {
            // step 1
            var validation = ValidateData();
            if (!validation.IsValid)
            {
                // All error messages are joined with newlines into one dialog.
                _dialogService.ShowError(
                    string.Join(Environment.NewLine, validation.GetValidationErrors()),
                    "Validation Failed",
                    "Ok",
                    null);
                return;
            } // end of step 1
            
            // step 2
            var newDoctorAdditionEntry = false;
            // An empty uuid marks an entry never saved before; it gets a fresh id here, and step 3
            // uses the flag to pick create over replace.
            if (this.DoctorAddition.DoctorAdditionUuid == default(Guid))
            {
                this.DoctorAddition.DoctorAdditionUuid = Guid.NewGuid();
                newDoctorAdditionEntry = true;
            }

            this.DoctorAddition.IsActive = true;
            // These dereferences depend on step 1, which returned early if any of these selections
            // was null.
            this.DoctorAddition.CityId = this.SelectedCity.CityId;
            this.DoctorAddition.SpecialityId = this.SelectedSpecialty.SpecialtyId;
            this.DoctorAddition.DesignationId = this.SelectedDesignation.DesignationId;
            this.DoctorAddition.QualificationId = this.SelectedQualification.QualificationId;
            this.DoctorAddition.ClassId = this.SelectedClass.ClassId;
            this.DoctorAddition.StyleId = this.SelectedStyle.StyleId;
            this.DoctorAddition.WeightageId = this.SelectedWeightage.WeightageId;
            this.DoctorAddition.PracticeTypeId = this.SelectedPracticeType.PracticeTypeId;
            this.DoctorAddition.EmailAddress = _sessionService.CurrentUser.EmailAddress;
            this.DoctorAddition.LevelCode = _sessionService.CurrentUser.LevelCode;
            // The schedule list is copied into the DTO here; MoveAllPictureToProperLocation reads
            // from it, so this must come first.
            this.DoctorAddition.Schedules = DoctorScheduleCollection.ToList();
            this.DoctorAddition.UpdatedAt = System.DateTime.Now;
            // Every save resets the approval state to None ("Pending"), so an edited entry goes
            // back for approval.
            this.DoctorAddition.ApprovalState = ApprovalState.None;

            // CreatedAt is stamped only on the first save; later saves change only UpdatedAt.
            if (this.DoctorAddition.CreatedAt == default(DateTime))
            {
                this.DoctorAddition.CreatedAt = System.DateTime.Now;
            }// end of step 2

            MoveAllPictureToProperLocation();

            // step 3
            if (newDoctorAdditionEntry)
            {
                // create the new doctor entry
                var doctorAdditionEntity = _mapper.Map<DoctorAdditionEntity>(DoctorAddition);
                // A new entry is inserted together with its child records. An existing one goes
                // through AddOrReplaceWithChildrenAsync so its stored children are written again.
                await _doctorAdditionRepository.AddWithChildrenAsync(doctorAdditionEntity, true);
            }
            else
            {
                // update the doctor addition record
                var doctorAdditionEntity = _mapper.Map<DoctorAdditionEntity>(DoctorAddition);
                await _doctorAdditionRepository.AddOrReplaceWithChildrenAsync(doctorAdditionEntity, true);
            }
            // end of step 3

            // step 4
            if (ConnectivityService.HasInternetAccess)
            {
                // The upload is started only when the device reports internet access; its call is
                // not awaited.
                SyncAppService.Instance.SyncDoctorAdditionUp();
            }// end of step 4

            // step 5
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Marks the entry approved, stores the update locally, starts an upload if online, and
        /// returns to the previous page. It runs as async void from ApproveCommand.
        /// </summary>
        private async void ApproveAction()
        {
            this.DoctorAddition.ApprovalState = ApprovalState.Approved;
            this.DoctorAddition.UpdatedAt = System.DateTime.Now;
            this.DoctorAddition.IsActive = true;

            var doctorAdditionEntity = _mapper.Map<DoctorAdditionEntity>(this.DoctorAddition);
            JsonConvert.SerializeObject(doctorAdditionEntity);
            // UpdateAsync is used rather than the with-children calls, so this stores the entry
            // record after the state change.
            await _doctorAdditionRepository.UpdateAsync(doctorAdditionEntity);

            if (ConnectivityService.HasInternetAccess)
            {
                SyncAppService.Instance.SyncDoctorAdditionUp();
            }
            
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        private async void RejectAction()
        {
            // Marks the entry rejected and stores the update locally, the same way ApproveAction
            // does. No upload is started here before navigating back.
            this.DoctorAddition.ApprovalState = ApprovalState.Rejected;
            this.DoctorAddition.UpdatedAt = System.DateTime.Now;
            this.DoctorAddition.IsActive = true;

            var doctorAdditionEntity = _mapper.Map<DoctorAdditionEntity>(this.DoctorAddition);
            JsonConvert.SerializeObject(doctorAdditionEntity);
            await _doctorAdditionRepository.UpdateAsync(doctorAdditionEntity);
            
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
