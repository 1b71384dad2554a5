/*
 * Collects a customer survey on the device and saves it as a CustomerSurveyCreateDto, adding
 * location and timestamps before passing it to the survey service. The constructor builds the DTO
 * once, with a new Guid, the session user's email and the DoctorCode from the navigation
 * dictionary, and the page binds its fields through CustomerSurveyCreate. InitializeAsync fills
 * the three picker lists. SaveCommand then runs SaveAction, which converts the diploma answer,
 * validates, may attach a location, saves, starts a sync-up and navigates back.
 */
using AutoMapper;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Command = Xamarin.Forms.Command;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerSurveyViewModel : BaseViewModel
    {
        #region Instance Variables
        private ICommand saveCommand;
        bool isSaveButtonEnabled = true;
        private string isDiplomaHolderString;
        CustomerSurveyCreateDto customerSurveyCreateDto;
        Location _location;
        readonly IMapper _mapper;
        readonly ISessionService _sessionService;
        readonly IDialogService _dialogService;
        readonly ITradeCustomerSurveyService _tradeCustomerSurveyService;
        readonly GeoLocationService _geoLocationService;
        readonly Dictionary<string, string> _naviationDetail;
        readonly AppTimeManagementService _timeManagementService;
        readonly ICameraService _cameraService;
        #endregion

        #region Public Properties

        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand SaveCommand { [Obsolete] get => saveCommand ?? (saveCommand = new Command(SaveAction)); }
        public ObservableCollectionFast<string> EducationCollection { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<string> DesignationCollection { get; } = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<string> IsQualifiedCollection { get; } = new ObservableCollectionFast<string>();

        /// <summary>
        /// Holds the picker text for the diploma question, which SaveAction turns into the DTO's
        /// numeric IsDiplomaHolder.
        /// </summary>
        public string IsDiplomaHolderString
        {
            get => isDiplomaHolderString;
            set => SetProperty (ref isDiplomaHolderString, value);

        }

        /// <summary>
        /// Bound to the save button; SaveAction clears it while a save is in progress to block
        /// repeated taps.
        /// </summary>
        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        public CustomerSurveyCreateDto CustomerSurveyCreate
        {
            get => customerSurveyCreateDto;
            set => SetProperty(ref customerSurveyCreateDto, value);
        }


        #endregion

        #region Constructor


        public CustomerSurveyViewModel(INavigationService navigationService,
            IMapper mapper,
            ISessionService sessionService,
            IDialogService dialogService,
            ICameraService cameraService,
            ITradeCustomerSurveyService tradeCustomerSurveyService,
            GeoLocationService geoLocationService,
            Dictionary<string, string> naviationDetail,
            AppTimeManagementService timeManagementService) : base(navigationService)
        {
            Title = "Customer Survey";
            _tradeCustomerSurveyService = tradeCustomerSurveyService;
            _mapper = mapper;
            _cameraService = cameraService;
            _sessionService = sessionService;
            _geoLocationService = geoLocationService;
            _naviationDetail = naviationDetail;
            _dialogService = dialogService;
            _timeManagementService = timeManagementService;
            // The indexer throws KeyNotFoundException when DoctorCode is missing, so the
            // navigation dictionary must contain it. The Guid is made once per view model, so a
            // retry after a failed save sends the same Guid.
            customerSurveyCreateDto = new CustomerSurveyCreateDto() { Guid=Guid.NewGuid(), UserEmail = _sessionService.CurrentUser.EmailAddress, CustomerCode= naviationDetail["DoctorCode"] };
        }

        #endregion

        #region Life Cycle
        /// <summary>
        /// Each step only resets a fixed list and returns a completed task, so these awaits finish
        /// synchronously in this order.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await InitializeDesignationItemCollectionAsync();
            await InitializeEducationItemCollectionAsync();
            await InitializeIsDiplomaHolderItemCollectionAsync();
        }
        #endregion

        #region Command Actions

        [Obsolete]
        private async void SaveAction(object obj)
        {
            // Maps the picker text: null stays null, exactly "Yes" gives 1, and any other text,
            // such as "No", gives 0. A null here then fails ValidateData.
            if (IsDiplomaHolderString is null)
                customerSurveyCreateDto.IsDiplomaHolder = null; 
            else if (IsDiplomaHolderString.Equals("Yes"))
                customerSurveyCreateDto.IsDiplomaHolder = 1; 
            else
                customerSurveyCreateDto.IsDiplomaHolder = 0; 

            // Validation runs before the button is disabled, so this early return needs no
            // re-enable.
            if (!ValidateData())
            {
                await _dialogService.ShowError("Mandatory Field Required!", "Error", "Ok", null);
                return;
            }

            IsSaveButtonEnabled = false;

            // From here on, every early return sets IsSaveButtonEnabled back to true so the user
            // can try again.
            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                var location = await GetCurrentLocationAsync();

                // With no position after the ten-second timeout, the user may save without a
                // Location; answering No aborts the save.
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
                    customerSurveyCreateDto.Location = new LocationCreateDto
                    {
                        Longitude = location.Longitude,
                        Latitude = location.Latitude,
                        IsMockLocation = location.IsFromMockProvider,
                        Address = await _geoLocationService.GetAddressAsync(location)
                    };
                }
            }

            // CustomerName is null when the dictionary lacks DoctorName, whereas CustomerCode
            // required its key. CreatedMobileDatetime is the raw device clock, and the calculated
            // value comes from AppTimeManagementService.
            customerSurveyCreateDto.CustomerName = _naviationDetail.GetValueOrDefault("DoctorName");
            customerSurveyCreateDto.CreatedMobileDatetime = DateTime.Now;
            customerSurveyCreateDto.CalculatedCreatedMobileDatetime = _timeManagementService.GetCalculatedDateTime();

            var isSaved = await _tradeCustomerSurveyService.SaveTradeCustomerSurveyAsync(customerSurveyCreateDto);

            if (!isSaved)
            {
                await _dialogService.ShowError("Unable to save Reporting Detail", "Error", "Ok", null);
                IsSaveButtonEnabled = true;
                return;
            }

            IsSaveButtonEnabled = true;
            // The sync-up starts only after a successful save and before the page is left.
            SyncAppService.Instance.TradeCustomerSurveyReportSyncUp();
            await _navigationService.NavigateBackAsync();
        }
        #endregion



        #region Private Methods


        private Task InitializeEducationItemCollectionAsync()
        {
            EducationCollection.Reset(new List<string>()
            {
                "Matric",
                "Intermediate",
                "Graduation",
                "Masters",
            });

            return Task.CompletedTask;
        }

        private Task InitializeDesignationItemCollectionAsync()
        {
            DesignationCollection.Reset(new List<string>()
            {
                "Sales Rep",
                "Owner/ Decision Maker for purchase",
                
            });

            return Task.CompletedTask;
        }

        private Task InitializeIsDiplomaHolderItemCollectionAsync()
        {
            IsQualifiedCollection.Reset(new List<string>()
            {
                "Yes",
                "No",
            });

            return Task.CompletedTask;
        }

        /// <summary>
        /// Requires the DTO and all five fields that the survey treats as mandatory. Only null is
        /// checked, so an empty string passes.
        /// </summary>
        private bool ValidateData()
        {
            if (customerSurveyCreateDto is null)
            {
                return false;
            }

            if (customerSurveyCreateDto.NameOfPerson is null
                || customerSurveyCreateDto.ContactNo is null
                || customerSurveyCreateDto.Designation is null
                || customerSurveyCreateDto.IsDiplomaHolder is null
                || customerSurveyCreateDto.Education is null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Short-circuits: when geolocation is disabled in the configuration, the helper is never
        /// asked and the policy counts as met.
        /// </summary>
        [Obsolete]
        private async Task<bool> IsLocationPolicyValid() => !_sessionService.Configuration.IsGeoLocationEnabled || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

        /// <summary>
        /// Passes a ten-second timeout to GeoLocationService.GetPositionAsync.
        /// </summary>
        private async Task<Location> GetCurrentLocationAsync() => await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);

        /// <summary>
        /// Skips null or blank paths; otherwise the platform IFileManager from DependencyService
        /// moves the file into the ImagesUp area.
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
