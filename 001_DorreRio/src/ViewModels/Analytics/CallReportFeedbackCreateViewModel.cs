/*
 * Builds and saves a feedback record for one doctor's call report. InitializeAsync fills the
 * status choices and the list of feedback items to answer. SaveAction checks location permission
 * and validation, disables the save button, and assembles a FeedbackCreateDto from the session
 * user, the constructor arguments and the bound feedback items. It optionally attaches the device
 * location and then sends the record through the feedback service. The button is re-enabled on
 * each failed or cancelled path after it was disabled, and a successful save navigates back.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Feedback;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class CallReportFeedbackCreateViewModel : BaseViewModel
    {
        #region Fields
        private bool isSaveButtonEnabled = true;
        private ICommand backCommand;
        private ICommand saveCommand;
        /// <summary>
        /// Read once from the session configuration in the constructor. It decides whether saving
        /// needs location permission and a location lookup.
        /// </summary>
        private readonly bool isLocationRequired;
        #endregion Fileds

        #region Service
        private readonly string _doctorCode;
        private readonly string _fieldForceEmailAddress;
        private readonly DateTime _reportDateTime;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly ICallReportFeedbackService _callReportFeedbackService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly GeoLocationService _locationService;
        #endregion Service

        #region Property
        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }
        #endregion Property

        #region Command
        public ICommand BackCommand => backCommand ?? (backCommand = new Command(BackAction));
        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));


        /// <summary>
        /// Choices built in InitializeCollectionAsync, each one mapping a list value's ListName to
        /// Name and its ListId to Value.
        /// </summary>
        public ObservableCollectionFast<FeedbackStatus> FeedbackStatusCollection { get; } = new ObservableCollectionFast<FeedbackStatus>();

        /// <summary>
        /// Bound to the screen and passed itself as FeedbackValues when saving, so the values
        /// entered on screen are the ones sent.
        /// </summary>
        public ObservableCollectionFast<FeedbackValueCreateDto> FeedbackCollection { get; } = new ObservableCollectionFast<FeedbackValueCreateDto>();


        #endregion Command

        #region Constructor
        public CallReportFeedbackCreateViewModel(
            string doctorCode,
            string fieldForceEmailAddress,
            DateTime reportDateTime,
            IMapper mapper,
            INavigationService navigationService,
            ISessionService sessionService,
            IDialogService dialogService,
            ICallReportFeedbackService callReportFeedbackService,
            GeoLocationService locationService,
            AppTimeManagementService timeManagementService
        ) : base(navigationService)
        {
            _doctorCode = doctorCode;
            _fieldForceEmailAddress = fieldForceEmailAddress;
            _reportDateTime = reportDateTime;
            _mapper = mapper;
            _sessionService = sessionService;
            _dialogService = dialogService;
            _callReportFeedbackService = callReportFeedbackService;
            _timeManagementService = timeManagementService;
            _locationService = locationService;
            isLocationRequired = _sessionService.Configuration.IsGeoLocationEnabled;
            this.Title = "Feedback";

        }
        #endregion Constructory


        #region Initialize
        public override async Task InitializeAsync()
        {
            await this.InitializeCollectionAsync();
            await this.InitializeFeedbackCollectionAsync();
        }
        #endregion Initialize      

        #region Method
        private async void BackAction()
        {
            // Nothing runs after the navigation, so resuming off the original context has no
            // effect here.
            await _navigationService.NavigateBackAsync().ConfigureAwait(false);
            return;
        }

        [Obsolete]
        private async void SaveAction()
        {
            // When location is required but is not enabled or allowed, saving stops before the
            // button is disabled, so the user can retry after granting it.
            if (isLocationRequired && !await DorreRio.Helpers.GeoLocationHelper.Instance.IsLocationEnabledAndAllowed())
            {
                return;
            }
            if (!ValidateData())
            {
                return;
            }
            // Switched off before the location lookup and the save call, and switched back on by
            // each path that abandons the save.
            SetSaveButtonEnableStatus(false);
            // A new Guid identifies the record. CreatedAt comes from the device UTC clock, while
            // CalculatedCreatedAt comes from the time management service.
            var feedbackCreateDto = new FeedbackCreateDto
            {
                FeedbackGuid = Guid.NewGuid(),
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                FieldForceEmail = _fieldForceEmailAddress,
                UserLevelCode = _sessionService.CurrentUser.LevelCode,
                DoctorCode = _doctorCode,
                CreatedAt = DateTime.UtcNow,
                CallReportDateTime = _reportDateTime,
                CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime(),
                FeedbackValues = FeedbackCollection
            };


            if (!await IsLocationPolicyValid())
            {
                SetSaveButtonEnableStatus(true);
                return;
            }

            if (isLocationRequired)
            {
                // ConfigureAwait(true) keeps the dialog and the button updates that follow on the
                // original context.
                var currentLocation = await this.GetCurrentLocationAsync().ConfigureAwait(true);
                if (currentLocation == null)
                {
                    // Choosing Yes saves the record without a Location; choosing No re-enables the
                    // button and abandons the save.
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No").ConfigureAwait(true))
                    {
                        SetSaveButtonEnableStatus(true);
                        return;
                    }
                }
                else
                    feedbackCreateDto.Location = new LocationCreateDto
                    {
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude,
                        IsMockLocation = currentLocation.IsFromMockProvider,
                        Address = await _locationService.GetAddressAsync(currentLocation)
                    };
            }


            // A false result shows the internet hint and re-enables the button so the user can try
            // again while the page stays open.
            if (!await _callReportFeedbackService.SaveFeedbackAsync(feedbackCreateDto))
            {

                await _dialogService.ShowError("Unable to save feedback, make sure internet is working", "Error", "Ok");
                SetSaveButtonEnableStatus(true);
                return;
            }

            // The button stays disabled after a successful save because the page is navigating
            // away.
            await _navigationService.NavigateBackAsync();

        }

        private async Task InitializeCollectionAsync()
        {
            // Each list value becomes one FeedbackStatus, and Reset then replaces the whole
            // collection in one step.
            var listValues = await _callReportFeedbackService.GetFeedbackListValuesAsync();
            var collection = new List<FeedbackStatus>();
            foreach (var feedbackStatus in listValues)
            {
                var feedback = new FeedbackStatus
                {
                    Name = feedbackStatus.ListName,
                    Value = feedbackStatus.ListId
                };
                collection.Add(feedback);
            }
            FeedbackStatusCollection.Reset(collection);

            await Task.FromResult(true);
        }
        
        private async Task InitializeFeedbackCollectionAsync()
        {
            // AutoMapper turns each stored feedback into a FeedbackValueCreateDto; these become
            // the rows the user fills in and SaveAction sends.
            var feedbacks = await _callReportFeedbackService.GetAllFeedbacksAsync();
            var collections = _mapper.Map<IEnumerable<FeedbackValueCreateDto>>(feedbacks);
            this.FeedbackCollection.Reset(collections);
        }


        /// <summary>
        /// When any message has been collected, it shows them all joined by newlines and returns
        /// false. With no messages it returns true.
        /// </summary>
        private bool ValidateData()
        {
            var errorMessages = new List<string>();


            if (errorMessages.Any())
            {
                this._dialogService.ShowError(String.Join(Environment.NewLine, errorMessages), "Validation failed", "Ok");
                return false;
            }

            return true;
        }

        private void SetSaveButtonEnableStatus(bool status)
        {
            IsSaveButtonEnabled = status;
        }
        
        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        {
            // Short-circuits: when location is not required, the helper is never called and the
            // result is true.
            return (!isLocationRequired) || await DorreRio.Helpers.GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();
        }
        private async Task<Xamarin.Essentials.Location> GetCurrentLocationAsync()
        {
            // Waits up to 10 seconds for a position. SaveAction treats a null result as a failed
            // lookup and asks the user whether to continue.
            return await _locationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        }
        #endregion Method

    }
}
