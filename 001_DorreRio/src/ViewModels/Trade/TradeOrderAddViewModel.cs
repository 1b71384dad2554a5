/*
 * Lets the user review and save trade order lines for a customer. On initialization the products
 * named by the passed Guids are loaded for the customer code and mapped to editable rows. Saving
 * checks the location policy, optionally captures a position with its address, and resolves the
 * sub-customer Guid. It then sends one request per row in a single call. On success a trade order
 * sync starts, the sub-customer code is dropped from the navigation dictionary, and navigation
 * returns to the parent of the attached collection.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanriZa.HttpClient;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class TradeOrderAddViewModel : CollectionBaseViewModel<TradeOrderCreateDto>
    {
        #region Properties

        private ICommand saveCommand;
        private readonly ITradeOrderService _tradeOrderService;
        private readonly IProductService _productService;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly Dictionary<string, string> _navigationDetail;
        /// <summary>
        /// Guids of the products passed in by the caller; they select which rows
        /// InitializeCollectionAsync loads.
        /// </summary>
        private readonly List<Guid> _productGuids;
        private readonly IHttpClientService _httpClientService;
        private readonly AppTimeManagementService _appTimeManagementService;
        private readonly GeoLocationService _geoLocationService;
        private readonly ISubCustomerService _subCustomerService;

        [Obsolete]
        public ICommand SaveCommand => saveCommand ??= new Command(SaveAction);

        #endregion

        #region Constructor

        public TradeOrderAddViewModel(INavigationService navigationService,
            ITradeOrderService tradeOrderService,
            IProductService productService,
            ISessionService sessionService,
            IDialogService dialogService,
            IHttpClientService httpClientService,
            AppTimeManagementService appTimeManagementService,
            GeoLocationService geoLocationService,
            ISubCustomerService subCustomerService,
            Dictionary<string, string> navigationDetail,
            List<Guid> productGuids) : base(navigationService)
        {
            _tradeOrderService = tradeOrderService;
            _productService = productService;
            _sessionService = sessionService;
            _dialogService = dialogService;
            _httpClientService = httpClientService;
            _appTimeManagementService = appTimeManagementService;
            _geoLocationService = geoLocationService;
            _navigationDetail = navigationDetail;
            _subCustomerService = subCustomerService;
            _productGuids = productGuids;
        }

        #endregion

        #region Utility

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = "Select Product";
            SelectionMode = SelectionMode.Multiple;
        }

        private async Task InitializeCollectionAsync()
        {
            IEnumerable<TradeOrderSelectedProductDto> selectedItems =
                await _productService.GetTradeOrderProductsAsync(_productGuids, _navigationDetail.GetValueOrDefault("DoctorCode"));

            // A null or empty result returns early and leaves the collection as it was.
            if (selectedItems is null || !selectedItems.Any())
                return;

            CollectionItemSource.Reset(selectedItems.Select(p => new TradeOrderCreateDto
            {
                TradeOrderGuid = p.TradeOrderGuid ?? Guid.NewGuid(),
                ProductCode = p.ProductCode,
                ProductName = p.ProductName,
                Quantity = p.Quantity ?? 0,
                DiscountValue = p.DiscountValue ?? 0,
                Price = p.Price ?? 0,
                Bonus = p.Bonus ?? 0
            }));
        }

        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
            => !_sessionService.Configuration.IsGeoLocationEnabled || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed().ConfigureAwait(true);

        /// <summary>
        /// ConfigureAwait(false) lets this continuation run off the captured context; the caller's
        /// own await uses true.
        /// </summary>
        private async Task<Location> GetCurrentLocationAsync() => await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);

        [Obsolete]
        private async void SaveAction()
        {
            // Stays null when geolocation is off or the user agrees to save without a position, so
            // every request then carries a null Location.
            SaveLocationRequest location = null;

            if (!await IsLocationPolicyValid().ConfigureAwait(true))
                return;

            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                // Waits up to 10 seconds; a null result asks whether to save without a location,
                // and No abandons the save.
                Location currentLocation = await GetCurrentLocationAsync().ConfigureAwait(true);
                if (currentLocation is null)
                {
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No").ConfigureAwait(true))
                        return;
                }
                else
                    location = new()
                    {
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude,
                        IsMockLocation = currentLocation.IsFromMockProvider,
                        Address = await _geoLocationService.GetAddressAsync(currentLocation).ConfigureAwait(true)
                    };
            }

            // Computed once so every row shares the same calculated time.
            DateTime calculatedTime = _appTimeManagementService.GetCalculatedDateTime();
            string _subCustomerCode = _navigationDetail.GetValueOrDefault("SubCustomerCode");
            // Guid.Empty is used when the dictionary has no SubCustomerCode or no sub-customer
            // matches the code.
            Guid subCustomerGuid = Guid.Empty;

            if (_subCustomerCode is not null)
            {
                SubCustomerDto subCustomerDto = await _subCustomerService.GetSubCustomerByCodeAsync(_subCustomerCode);
                subCustomerGuid = subCustomerDto is null ? Guid.Empty : subCustomerDto.Guid;
            }

            // Select is deferred: rows are read and DateTime.Now is taken when SaveTradeOrderAsync
            // enumerates the sequence, and again on each further enumeration.
            IEnumerable<SaveTradeOrderRequest> productRequest = CollectionItemSource.Select(p => new SaveTradeOrderRequest()
            {
                Guid = p.TradeOrderGuid,
                UserEmail = _sessionService.CurrentUser.EmailAddress,
                CreatedMobileDatetime = DateTime.Now,
                CalculatedCreatedMobileDatetime = calculatedTime,
                CustomerCode = _navigationDetail.GetValueOrDefault("DoctorCode"),
                CustomerName = _navigationDetail.GetValueOrDefault("DoctorName"),
                OrderQuantity = p.Quantity,
                DiscountValue = p.DiscountValue,
                Price = p.Price,
                SubCustomerGuid = subCustomerGuid,
                Bonus = p.Bonus,
                ProductCode = p.ProductCode,
                Location = location,
            });

            // The whole set of requests goes to the service in one call, and a single bool decides
            // success for all rows.
            bool result = await _tradeOrderService.SaveTradeOrderAsync(productRequest);

            // On failure a dialog is shown and the screen stays open with its rows.
            if (!result)
            {
                await _dialogService.ShowError("Unable to save trade order", "Error", "Ok");
                return;
            }

            SyncAppService.Instance.TradeOrderReportSyncUp();
            // Removing the key means later reads of this dictionary see no sub-customer, so a
            // following order resolves to Guid.Empty.
            _navigationDetail.Remove("SubCustomerCode");
            await _navigationService.NavigateBackToAttachedCollectionParentAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
