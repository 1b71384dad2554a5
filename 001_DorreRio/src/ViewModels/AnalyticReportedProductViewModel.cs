/*
 * Shows the products recorded against one call report and opens a detail page for a chosen
 * product. The report is identified by the Guid passed into the constructor. InitializeAsync
 * queries the repository with that Guid and the field-force email from the shared
 * PageNavigationDetails, then loads the raw query results into ReportedProductCollection without
 * mapping them. On selection, the matching call-report row is fetched again, mapped to a
 * DoctorCallReportDto and passed to the detail page together with the selected product.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.QueryResults;
using DorreRio.Services;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class AnalyticReportedProductViewModel : BaseViewModel
    {
        private string heading;
        private string fieldForceEmailAddress;

        private ICommand syncNowCommand;
        private ICommand selectionChangedCommand;

        private readonly IDoctorCallReportRepository _reportedDoctorRepository;
        private readonly ISessionService _sessionService;
        private readonly IMapper _mapper;
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly Guid _analyticDoctorCallReportGuid;
        private readonly string _doctorCode;

        public string Heading
        {
            get => heading;
            set => SetProperty(ref heading, value);
        }

        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        /// <summary>
        /// Created once and cached. It starts a sampling sync with the argument true without
        /// awaiting it, and passes no report, date or email.
        /// </summary>
        public ICommand SyncNowCommand => syncNowCommand ?? (syncNowCommand = new Command(SyncNowAction));

        public ICommand SelectionChangedCommand
        {
            get
            {
                return selectionChangedCommand ?? (selectionChangedCommand =
                    new Command<ProductDto>(SelectionChangedAction));
            }
        }

        /// <summary>
        /// Holds repository query results as returned, unlike the doctor page, which maps its rows
        /// to DTOs.
        /// </summary>
        public ObservableCollectionFast<AnalyticDoctorCallReportProductQueryResult> ReportedProductCollection { get; } =
               new ObservableCollectionFast<AnalyticDoctorCallReportProductQueryResult>();

        public AnalyticReportedProductViewModel(
            PageNavigationDetails pageNavigationDetails,
            Guid analyticDoctorCallReportGuid,
            INavigationService navigationService,
            IDoctorCallReportRepository reportedDoctorRepository, ISessionService sessionService,
            IMapper mapper) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _analyticDoctorCallReportGuid = analyticDoctorCallReportGuid;
            _reportedDoctorRepository = reportedDoctorRepository;
            _sessionService = sessionService;
            _mapper = mapper;
            Title = $"Reporting Details";
            // The heading uses the product term from the session naming scheme.
            Heading = $"Select {_sessionService.NamingScheme.Product} for more details";
            FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail;
        }

        public override async Task InitializeAsync()
        {
            // ConfigureAwait(false) here affects only what follows the inner call, and nothing
            // does. The inner method still resumes on the captured context before it resets the
            // collection.
            await InitializeReportedProductCollectionAsync().ConfigureAwait(false);
        }

        private void SyncNowAction()
        {
            SyncAppService.Instance.SyncSamplingsAsync(true);
        }

        private async void SelectionChangedAction(ProductDto product)
        {
            if (product == null)
            {
                return;
            }
            // Looks up call-report rows by the navigation email, the _doctorCode field and the
            // selected product's code. It resumes on the captured context so that navigation
            // continues there.
            var reportedProduct = await _reportedDoctorRepository.GetProductsAsync(_pageNavigationDetails.FieldForceEmail, _doctorCode, product.ProductCode).ConfigureAwait(true);
            // Only the first matching row is used. When there is none, the tap ends without
            // navigating.
            var entity = reportedProduct.FirstOrDefault();
            if (entity == null)
                return;
            // The detail page receives the mapped call report and the original ProductDto as
            // separate arguments.
            var productDoctorCallReports = _mapper.Map<DoctorCallReportDto>(entity);
            await _navigationService.NavigateToAsync<ViewModels.Analytics.AnalyticReportedDoctorDetailViewModel>(productDoctorCallReports, product).ConfigureAwait(false);
        }
        private async System.Threading.Tasks.Task InitializeReportedProductCollectionAsync()
        {
            var reportQueryResults = await _reportedDoctorRepository
              .GetReportingProductsAsync(_analyticDoctorCallReportGuid, _pageNavigationDetails.FieldForceEmail).ConfigureAwait(true);
            // Whatever the repository returns for this Guid and email replaces the current rows.
            ReportedProductCollection.Reset(reportQueryResults);
        }
    }
}
