/*
 * Drives the institute visit form and saves it together with one product line for each product
 * guid supplied at construction. The constructor creates the parent report with a new guid, the
 * user's email and the "DoctorCode" customer code. InitializeAsync loads the senior, remark,
 * department-person and project lists in that order; the last two are looked up by customer code.
 * SaveAction follows the same steps as the single-customer form: guard flag, location policy,
 * optional location, time stamps. Before saving, it adds product lines built by looking up each
 * guid, then handles the image, starts the institute sync and navigates back to the attached
 * collection's parent.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using SQLite;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerCallReportInstituteCreateViewModel : BaseViewModel
    {
        #region Private Fileds
        private ICommand saveCommand;
        private ICommand capturePictureCommand;
        private CustomerCallReportInstituteCreateDto customerCallReportInstitute;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        /// <summary>
        /// Serves as both the bound button state and the re-entry guard in SaveAction.
        /// </summary>
        private bool isSaveButtonEnabled = true;
        private readonly IMapper _mapper;
        /// <summary>
        /// The guids are kept exactly as received. SaveAction looks each one up and builds a
        /// product line from it on every save attempt.
        /// </summary>
        private readonly List<Guid> _productGuids;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly IProductService _productService;
        private readonly IRemarkRepository _remarkRepository;
        private readonly IInstituteCustomerDepartmentPersonService _instituteCustomerDepartmentPersonService;
        private readonly ICameraService _cameraService;
        private readonly GeoLocationService _geoLocationService;
        /// <summary>
        /// "DoctorCode" must be present because the constructor indexes it. "DoctorName" is
        /// optional and falls back to null.
        /// </summary>
        private readonly Dictionary<string, string> _navigationDetail;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly ITradeCustomerCallReportInstituteService _tradeCustomerCallReportInstituteService;
        private readonly ICustomerProjectService _customerProjectService;
        #endregion

        #region Properties
        /// <summary>
        /// Created lazily once. Being marked Obsolete lets it reference the Obsolete SaveAction
        /// without a compiler warning.
        /// </summary>
        [Obsolete]
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));

        public ICommand CapturePictureCommand => capturePictureCommand
            ?? (capturePictureCommand = new Command(CapturePictureAction));

        public ObservableCollectionFast<CustomerProjectDto> CustomerProjectCollection { get; }
            = new ObservableCollectionFast<CustomerProjectDto>();
        public ObservableCollectionFast<InstituteCustomerDepartmentPersonDto> InstituteCustomerDepartmentPersonCollection { get; }
            = new ObservableCollectionFast<InstituteCustomerDepartmentPersonDto>();
        public ObservableCollectionFast<SeniorAccompaniedDto> SeniorAccompaniedCollection { get; }
            = new ObservableCollectionFast<SeniorAccompaniedDto>();
        public ObservableCollectionFast<RemarkDto> RemarkItemCollection { get; }
            = new ObservableCollectionFast<RemarkDto>();
        public bool IsSaveButtonEnabled
        {
            get => isSaveButtonEnabled;
            set => SetProperty(ref isSaveButtonEnabled, value);
        }

        public CustomerCallReportInstituteCreateDto CustomerCallReportInstitute
        {
            get => customerCallReportInstitute;
            set => SetProperty(ref customerCallReportInstitute, value);
        }
        #endregion

        #region Constructor
        [SuppressMessage("ReSharper", "StyleCop.SA1201")]
        [SuppressMessage("ReSharper", "StyleCop.SA1202")]
        public CustomerCallReportInstituteCreateViewModel(INavigationService navigationService,
            ISeniorAccompaniedRepository seniorAccompaniedRepository, IMapper mapper, List<Guid> productGuids,
            ISessionService sessionService, IDialogService dialogService, IProductService productService,
            IAnalyticCustomerCallReportService analyticCustomerCallReportService,
            IInstituteCustomerDepartmentPersonService instituteCustomerDepartmentPersonService, ICustomerProjectService customerProjectService,
            IRemarkRepository remarkRepository, ICameraService cameraService, GeoLocationService geoLocationService,
            Dictionary<string, string> navigationDetail, AppTimeManagementService timeManagementService,
            ITradeCustomerCallReportInstituteService tradeCustomerCallReportInstituteService)
            : base(navigationService)
        {
            Title = "Visit Institute";
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
            _productGuids = productGuids;
            _sessionService = sessionService;
            _geoLocationService = geoLocationService;
            _dialogService = dialogService;
            _productService = productService;
            _customerProjectService = customerProjectService;
            _remarkRepository = remarkRepository;
            _instituteCustomerDepartmentPersonService = instituteCustomerDepartmentPersonService;
            _cameraService = cameraService;
            _navigationDetail = navigationDetail;
            _timeManagementService = timeManagementService;
            _tradeCustomerCallReportInstituteService = tradeCustomerCallReportInstituteService;

            // Throws KeyNotFoundException when "DoctorCode" is missing. The Guid set here also
            // becomes the parent key on every product line built in SaveAction.
            CustomerCallReportInstitute = new CustomerCallReportInstituteCreateDto
            {
                Guid = Guid.NewGuid(),
                UserEmail = _sessionService.CurrentUser.EmailAddress,
                CustomerCode = navigationDetail["DoctorCode"],
            };
        }
        #endregion

        #region Overridden Methods
        /// <inheritdoc />
        public override async Task InitializeAsync()
        {
            // The four loaders run in sequence and each replaces its collection wholesale. The
            // last two leave their collection untouched when the service returns null.
            await InitializeSeniorAccompaniedCollectionAsync();
            await InitializeRemarkItemCollectionAsync();
            await InitializeInstituteCustomerDepartmentPersonAsync();
            await InitializeCustomerProjectAsync();
        }
        #endregion

        #region Event Handlers
        [Obsolete]
        private async void SaveAction(object obj)
        {
            // Drops taps that arrive while an earlier save is still awaiting, because the async
            // void handler returns at its first await.
            if (!IsSaveButtonEnabled)
            {
                return;
            }

            if (!ValidateData())
            {
                return;
            }

            // Disabled before any await; the early returns below set it back to true.
            IsSaveButtonEnabled = false;

            // Passes at once when geolocation is disabled in the configuration. Otherwise the
            // helper must confirm that location is enabled and allowed.
            if (!await IsLocationPolicyValid())
            {
                IsSaveButtonEnabled = true;
                return;
            }

            if (_sessionService.Configuration.IsGeoLocationEnabled)
            {
                var currentLocation = await GetCurrentLocationAsync().ConfigureAwait(true);
                if (currentLocation is null)
                {
                    // "Yes" saves without a location; "No" aborts the save and re-enables the
                    // button.
                    if (!await _dialogService.ShowMessage("Unable to fetch location, do you want to add record anyway?",
                            "Error", "Yes", "No").ConfigureAwait(true))
                    {
                        IsSaveButtonEnabled = true;
                        return;
                    }
                }
                else
                {
                    CustomerCallReportInstitute.Location = new LocationCreateDto
                    {
                        IsMockLocation = currentLocation.IsFromMockProvider,
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude,
                        Address = await _geoLocationService.GetAddressAsync(currentLocation)
                    };
                }
            }

            // Null when the dictionary lacks "DoctorName". The next two lines record the device
            // clock and the calculated time side by side.
            CustomerCallReportInstitute.CustomerName = _navigationDetail.GetValueOrDefault("DoctorName");
            CustomerCallReportInstitute.CreatedMobileDatetime = DateTime.Now;
            CustomerCallReportInstitute.CalculatedCreatedMobileDatetime = _timeManagementService.GetCalculatedDateTime();
            // Builds one child row per supplied guid. For example, two guids produce two rows that
            // share CustomerCallReportInstitute.Guid, each with its own new Guid and the looked-up
            // ProductCode.
            var dto = new List<CustomerCallReportInstituteProductCreateDto>();
            foreach (var productGuid in _productGuids)
            {
                var productDto = await _productService.GetProductsByGuidAsync(productGuid);

                // A guid with no matching product ends SaveAction here, before the report is
                // stored.
                if (productDto is null)
                {
                    return;
                }

                var productToDo = new CustomerCallReportInstituteProductCreateDto
                {
                    CustomerCallReportInstituteGuid = CustomerCallReportInstitute.Guid,
                    Guid = Guid.NewGuid(),
                    ProductCode = productDto.ProductCode,
                };
                dto.Add(productToDo);
            }

            // Replaces any list from an earlier attempt, so a retry after a failed save does not
            // duplicate lines.
            CustomerCallReportInstitute.CustomerCallReportInstituteProduct = dto;
            var isDataSaved = await _tradeCustomerCallReportInstituteService.SaveTradeCustomerCallReportInstituteAsync(CustomerCallReportInstitute);

            // On failure the form stays open with its data for another attempt.
            if (!isDataSaved)
            {
                IsSaveButtonEnabled = true;
                await _dialogService.ShowError("Unable to save Reporting Detail", "Error", "Ok");
                return;
            }

            // The image is handled only after a successful save: the file is moved into ImagesUp,
            // then an upload of that type is started without being awaited.
            if (CustomerCallReportInstitute.Image != null)
            {
                DependencyService.Get<IFileManager>().MoveFile(CustomerCallReportInstitute.Image.ImagePath, FileType.ImagesUp);
                var fileManager = new FileManager();
                fileManager.UploadFiles(FileType.ImagesUp);
            }

            // Starts the institute sync without awaiting it, then re-enables the button and leaves
            // through NavigateBackToAttachedCollectionParentAsync rather than a plain back.
            SyncAppService.Instance.TradeCustomerCallReportInstitueSyncUp();
            IsSaveButtonEnabled = true;
            await _navigationService.NavigateBackToAttachedCollectionParentAsync();
        }

        /// <summary>
        /// A null capture (for example, a cancel) keeps any earlier image, and a new capture
        /// replaces it. Failures are shown as a dialog instead of escaping the async void method.
        /// </summary>
        private async void CapturePictureAction()
        {
            try
            {
                var capturedImage = await _cameraService.CapturePictureAsync();

                if (capturedImage is null)
                {
                    return;
                }

                CustomerCallReportInstitute.Image = new ImageCreateDto
                {
                    ImageName = Path.GetFileName(capturedImage.Path),
                    ImagePath = capturedImage.Path
                };
            }
            catch (Exception e)
            {
                await _dialogService.ShowError("Unable to capture picture", "Error", "Ok");
            }
        }
        #endregion

        #region Methods
        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            // Loads only active records for the current user, mapped to DTOs.
            var seniorEntities = await _seniorAccompaniedRepository.GetWhereAsync(x => x.IsActive == true && x.AppUserId == _sessionService.CurrentUser.AppUserId);
            var seniorDtos = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(seniorEntities);
            SeniorAccompaniedCollection.Reset(seniorDtos);
        }

        private async Task InitializeRemarkItemCollectionAsync()
        {
            var remarks = await _remarkRepository.GetWhereAsync(x => x.AppUserId == _sessionService.CurrentUser.AppUserId && x.IsActive == true);
            var remarkDtos = _mapper.Map<IEnumerable<RemarkDto>>(remarks);
            RemarkItemCollection.Reset(remarkDtos);
        }
        /// <summary>
        /// Looks up department persons by the customer code. A null result leaves the collection as
        /// it was.
        /// </summary>
        private async Task InitializeInstituteCustomerDepartmentPersonAsync()
        {
            var instituteCustomerDepartmentPerson = await
                _instituteCustomerDepartmentPersonService.GetInstituteCustomerDepartmentPersonCollectionAsync(
                    _navigationDetail.GetValueOrDefault("DoctorCode"));

            if (instituteCustomerDepartmentPerson != null)
            {
                InstituteCustomerDepartmentPersonCollection.Reset(instituteCustomerDepartmentPerson);
            }
        }

        /// <summary>
        /// Looks up projects by the same customer code, with the same null handling as the
        /// department-person loader.
        /// </summary>
        private async Task InitializeCustomerProjectAsync()
        {
            var customerProject = await
                _customerProjectService.GetCustomerProjectCollectionAsync(
                    _navigationDetail.GetValueOrDefault("DoctorCode"));

            if (customerProject != null)
            {
                CustomerProjectCollection.Reset(customerProject);
            }
        }

        /// <summary>
        /// Returns true for any state, so validation never blocks a save.
        /// </summary>
        private bool ValidateData()
            => true;

        [Obsolete]
        private async Task<bool> IsLocationPolicyValid()
        => !_sessionService.Configuration.IsGeoLocationEnabled
        || await GeoLocationHelper.Instance.IsLocationEnabledAndAllowed();

        /// <summary>
        /// Waits up to 10 seconds for a position. Null is handled in SaveAction.
        /// </summary>
        private async Task<Location> GetCurrentLocationAsync()
            => await _geoLocationService.GetPositionAsync(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        #endregion
    }
}
