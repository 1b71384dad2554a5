/*
 * Collects one or more competitor product rows for a customer and saves them as a single
 * competitor report. The constructor reads the customer code from the navigation details, creates
 * a report Guid and adds one blank row; AddMoreCompetitorProduct appends further rows. Save checks
 * the location policy, optionally captures the position and address, builds a
 * CompetitorReportCreateDto from the rows, the clock values, the navigation details and the
 * current user, then stores it, starts a sync-up and returns to the parent. IsSaveButtonEnabled
 * also guards against repeated saves while one is running.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace DorreRio.ViewModels.Trade
{
    public class CompetitorProductAddViewModel : BaseViewModel
    {
        private ICommand addMoreCompetitorProductCommand;
        private ICommand saveCommand;
        private ICommand backCommand;
        /// <summary>
        /// Created once per view model, so every save attempt made from this screen carries the
        /// same Guid.
        /// </summary>
        public Guid CompetitorReportGuid;
        public string CustomerCode;

        
        private readonly GeoLocationService _geoLocationService;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Keys read from this dictionary are "DoctorCode", which is required, and "DoctorName" and
        /// "ProductCode", which default to null when absent.
        /// </summary>
        private readonly Dictionary<string, string> _navigationDetail;
        private readonly ITradeCompetitorService _tradeCompetitorService;

        public ICommand AddMoreCompetitorProductCommand
        {
            get => addMoreCompetitorProductCommand ??= new Command(AddMoreCompetitorProductAction);
        }

        [Obsolete]
        public ICommand SaveCommand
        {
            get => saveCommand ??= new Command(SaveAction);
        }

        public ICommand BackCommand
        {
            get => backCommand ??= new Command(BackAction);
        }

        public ObservableCollectionFast<CompetitorReportProductCreateDto> CompetitorReportProduct { get; } = new ObservableCollectionFast<CompetitorReportProductCreateDto>();

        public CompetitorProductAddViewModel(INavigationService navigationService, GeoLocationService geoLocationService, 
            ISessionService sessionService, AppTimeManagementService appTimeManagementService, 
            IDialogService dialogService, ITradeCompetitorService tradeCompetitorService, 
            Dictionary<string, string> navigationDetail) : base(navigationService)
        {
            _navigationDetail = navigationDetail;
            _geoLocationService = geoLocationService;
            _sessionService = sessionService;
            _timeManagementService = appTimeManagementService;
            _dialogService = dialogService;
            // The indexer throws KeyNotFoundException when "DoctorCode" is missing, so
            // construction fails without it.
            CustomerCode = navigationDetail["DoctorCode"];
            CompetitorReportGuid = Guid.NewGuid();
            _tradeCompetitorService = tradeCompetitorService;
            Title = "Competitor Product";
            // The form starts with one empty row, so there is always at least one row to fill.
            AddMoreCompetitorProductAction();
        }

        private void AddMoreCompetitorProductAction()
        {
            CompetitorReportProduct.Add(new CompetitorReportProductCreateDto());
        }

        [Obsolete]
        private async void SaveAction()
        {
            // While a save is in progress the button flag is false, so further taps return here at
            // once.
            if (!IsSaveButtonEnabled)
            {
                return;
            }

            if (!ValidateData())
            {
                return;
            }

            // The flag is cleared before the first await. A second tap during the location checks
            // therefore stops at the guard above.
            IsSaveButtonEnabled = false;

            // When the policy check fails, the button is re-enabled and nothing is saved.
            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            try
            {
                LocationCreateDto location = new LocationCreateDto();
                // With geolocation off in configuration, the report carries an empty
                // LocationCreateDto.
                if (_sessionService.Configuration.IsGeoLocationEnabled)
                {
                    // Waits up to ten seconds for a position fix and resumes on the captured
                    // context.
                    var currentLocation = await GetCurrentLocationAsync().ConfigureAwait(true);

                    if (currentLocation == null)
                    {
                        // When no position is found the user is asked. "Yes" continues with an
                        // empty location, while "No" re-enables the button and stops.
                        if (await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No").ConfigureAwait(true) == false)
                        {
                            IsSaveButtonEnabled = true;
                            return;
                        }
                    }
                    else
                    {
                        // Records the mock-provider flag, the coordinates and the address looked
                        // up for the same position.
                        location.IsMockLocation = currentLocation.IsFromMockProvider;
                        location.Latitude = currentLocation.Latitude;
                        location.Longitude = currentLocation.Longitude;
                        location.Address = await _geoLocationService.GetAddressAsync(currentLocation);
                    }
                }
                var competitorReportCreateDto = new CompetitorReportCreateDto
                {
                    CompetitorProduct = CompetitorReportProduct,
                    CalculatedCreatedMobileDatetime = _timeManagementService.GetCalculatedDateTime(),
                    CreatedMobileDatetime = DateTime.Now,
                    CustomerCode = CustomerCode,
                    CustomerName = _navigationDetail.GetValueOrDefault("DoctorName"),
                    ProductCode = _navigationDetail.GetValueOrDefault("ProductCode"),
                    UserEmail = _sessionService.CurrentUser.EmailAddress,
                    Guid = CompetitorReportGuid,
                    Location = location
                };

                if (competitorReportCreateDto == null)
                {
                    return;
                }

                // Storing, starting the sync-up and navigating back run in that order. An
                // exception thrown by any of them skips the remaining steps.
                await _tradeCompetitorService.SaveTradeCompetitorAsync(competitorReportCreateDto);
                SyncAppService.Instance.TradeCompetitorReportSyncUp();
                await _navigationService.NavigateBackToAttachedCollectionParentAsync();
            }
            catch (Exception)
            {
                // Exceptions are swallowed without a message. The only effect is that the button
                // is re-enabled so the user can tap save again.
                IsSaveButtonEnabled = true;
            }
        }

        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }
        /// <summary>
        /// Starts true so the first tap is accepted.
        /// </summary>
        private bool isSaveButtonEnabled = true;

        private void BackAction()
        {
            // Leaves without saving. The navigation task is not awaited.
            _navigationService.NavigateBackToAttachedCollectionParentAsync();
        }

        private bool ValidateData()
        {
            return true;
        }

        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        {
            // With geolocation off in configuration, location permission is not needed to save.
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return true;
            }

            return await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();
        }


        private async Task<Location> GetCurrentLocationAsync()
        {
            // Uses a ten-second timeout. A null result is treated by SaveAction as no fix.
            return await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        }
    }
}
