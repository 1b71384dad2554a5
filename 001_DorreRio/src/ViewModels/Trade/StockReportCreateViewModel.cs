/*
 * Builds a stock report with one editable row for each product picked earlier, then saves the rows
 * with an optional photo per row and an optional location. The constructor receives the navigation
 * detail dictionary and the chosen product Guids, and InitializeAsync turns those Guids into
 * StockReportCreateDto rows. SaveAction checks the location policy, tries to read a position,
 * stamps every row with time, user and customer data, and hands the rows to the trade stock report
 * service. After that it moves captured images into the upload area, starts the file upload and
 * stock report sync, and returns to the parent screen. IsSaveButtonEnabled is the shared flag that
 * blocks a second save while one is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class StockReportCreateViewModel : CollectionBaseViewModel<StockReportCreateDto>
    {
        private ICommand saveCommand;
        private ICommand backCommand;
        private ICommand capturePictureCommand;

        private readonly Dictionary<string, string> _navigationDetail;
        private readonly List<Guid> _productGuids;
        private readonly IAnaylticTradeStockReportService _stockReportService;
        private readonly IDialogService _dialogService;
        private readonly ICameraService _cameraService;
        private readonly IProductService _productService;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _appTimeManagementService;
        private readonly GeoLocationService _geoLocationService;
        private readonly ITradeStockReportService _tradeStockReportService;

        /// <summary>
        /// Starts true. SaveAction sets it to false while it works and sets it back to true on the
        /// location and save-failure exits, so the user can try again.
        /// </summary>
        private bool isSaveButtonEnabled = true;

        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        public ICommand BackCommand => backCommand ?? (backCommand = new Command(BackAction));

        public ICommand CapturePictureCommand => capturePictureCommand ?? (capturePictureCommand = new Command<StockReportCreateDto>(CapturePictureAction));

        public StockReportCreateViewModel(
            Dictionary<string, string> navigationDetail,
            List<Guid> productGuids,
            INavigationService navigationService,
            IAnaylticTradeStockReportService stockReportService,
            IDialogService dialogService,
            ICameraService cameraService,
            IProductService productService,
            ISessionService sessionService,
            AppTimeManagementService appTimeManagementService,
            GeoLocationService geoLocationService,
            ITradeStockReportService tradeStockReportService)
            : base(navigationService)
        {
            _navigationDetail = navigationDetail;
            _productGuids = productGuids;
            _stockReportService = stockReportService;
            _dialogService = dialogService;
            _cameraService = cameraService;
            _productService = productService;
            _sessionService = sessionService;
            _appTimeManagementService = appTimeManagementService;
            _geoLocationService = geoLocationService;
            _tradeStockReportService = tradeStockReportService;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();

            Title = "Stock Report";
        }

        private async Task InitializeCollectionAsync()
        {
            // Only the products whose Guids came from the selection screen are requested.
            var products = await _productService.GetStockReportProductsAsync(_productGuids);

            if (products == null || !products.Any())
            {
                return;
            }

            // Each row copies only the name and code. NearExpiryDate starts at DateTime.MinValue,
            // and Image and Location stay unset until a capture or a save fills them.
            CollectionItemSource.Reset(products.Select(p => new StockReportCreateDto
            {
                ProductName = p.Name,
                ProductCode = p.ProductCode,
                NearExpiryDate = DateTime.MinValue,
            }));
        }

        private bool ValidateData()
        {
            return true;
        }

        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        {
            // Passes at once when geolocation is disabled in the session configuration; otherwise
            // the result depends on the helper reporting location as enabled and allowed.
            return !_sessionService.Configuration.IsGeoLocationEnabled || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();
        }

        private async Task<Location> GetCurrentLocationAsync()
        {
            // Waits up to 10 seconds for a position. ConfigureAwait(false) lets this continuation
            // run off the UI context, so the caller chooses its own context with
            // ConfigureAwait(true).
            return await _geoLocationService
                .GetPositionAsync(TimeSpan.FromSeconds(10))
                .ConfigureAwait(false);
        }

        [Obsolete]
        private async void SaveAction()
        {
            // SaveAction is async void and can be entered again by repeated taps; this check,
            // together with setting the flag to false below, keeps a second save from starting
            // while the first is still awaiting.
            if (!IsSaveButtonEnabled)
            {
                return;
            }

            if (!ValidateData())
            {
                return;
            }

            IsSaveButtonEnabled = false;

            // This runs after the button is disabled, so this exit re-enables it to allow another
            // attempt.
            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            LocationCreateDto location = null;
            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                // ConfigureAwait(true) resumes on the captured context, which the dialog and the
                // property updates that follow rely on.
                var currentLocation = await GetCurrentLocationAsync().ConfigureAwait(true);
                if (currentLocation == null)
                {
                    // With no position the user decides: Yes continues with location left null,
                    // and No re-enables the button and stops.
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?", "Error", "Yes", "No").ConfigureAwait(true))
                    {
                        IsSaveButtonEnabled = true;
                        return;
                    }
                }
                else
                {
                    // Address is awaited inside the initializer, so the reverse lookup finishes
                    // before the object is built.
                    location = new LocationCreateDto
                    {
                        IsMockLocation = currentLocation.IsFromMockProvider,
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude,
                        Address = await _geoLocationService
                            .GetAddressAsync(currentLocation),
                    };
                }
            }

            // Copies the current rows into a list, so the stamping and image steps below work on a
            // fixed snapshot.
            var reports = CollectionItemSource.ToList();

            if (!reports.Any())
            {
                return;
            }

            // All rows share one LocationCreateDto instance and the same customer fields.
            // GetValueOrDefault yields null for DoctorCode or DoctorName when the dictionary lacks
            // those keys.
            reports.ForEach(s =>
            {
                // CreatedAt is device local time, while CalculatedCreatedAt comes from the time
                // management service, so each row records both.
                s.CreatedAt = DateTime.Now;
                s.CalculatedCreatedAt = _appTimeManagementService.GetCalculatedDateTime();
                s.AppUserEmail = _sessionService.CurrentUser.EmailAddress;
                s.CustomerCode = _navigationDetail.GetValueOrDefault("DoctorCode");
                s.CustomerName = _navigationDetail.GetValueOrDefault("DoctorName");
                s.Location = location;
            });

            // Images are moved only after this call succeeds, so a failed save leaves the captured
            // files where the camera put them and the user can retry.
            if (!await _tradeStockReportService.SaveTradeStockReportAsync(reports))
            {
                IsSaveButtonEnabled = true;
                await _dialogService.ShowError("Unable to save Reporting Detail", "Error", "Ok");
                return;
            }

            // Each image path is moved into the ImagesUp area before UploadFiles is called for
            // that same file type.
            var fileManager = DependencyService.Get<IFileManager>();

            reports
                .Where(r => r.Image != null)
                .Select(r => r.Image)
                .ToList()
                .ForEach(i =>
                {
                    fileManager.MoveFile(i.ImagePath, FileType.ImagesUp);
                });

            var fileManagerHelper = new FileManager();
            fileManagerHelper.UploadFiles(FileType.ImagesUp);

            // Sync is triggered after the upload call, and then the view returns to the parent of
            // the attached collection.
            SyncAppService.Instance.TradeStockReportSyncUp();

            await _navigationService.NavigateBackToAttachedCollectionParentAsync();
        }

        private async void BackAction()
        {
            await _navigationService.NavigateBackToAttachedCollectionParentAsync();
        }

        private async void CapturePictureAction(StockReportCreateDto stockReport)
        {
            try
            {
                var capturePicture = await _cameraService.CapturePictureAsync();

                // A null result from the camera service leaves the row's existing Image untouched.
                if (capturePicture == null)
                {
                    return;
                }

                // ImageName is the file-name part of the path, so "/pictures/IMG_1.jpg" gives
                // "IMG_1.jpg". A new capture replaces any earlier image on this row.
                stockReport.Image = new ImageCreateDto
                {
                    ImageName = System.IO.Path.GetFileName(capturePicture.Path),
                    ImagePath = capturePicture.Path,
                };
            }
            catch (Exception e)
            {
                // Any failure while capturing ends in a generic error dialog, and the exception
                // goes no further.
                _ = e;

                await _dialogService.ShowError("Unable to capture picture", "Error", "Ok");
            }
        }
    }
}
