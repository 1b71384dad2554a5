/*
 * Feeds a WebView chart page with top customer sales for one field-force member. The constructor
 * sets the bundled TopSale page as WebViewSource. Each navigated event reads the customer sales
 * and the member's dashboard record, maps them into a graph object and posts populateData with
 * that object as JSON through MessagingCenter. Any missing piece along the way leads to
 * SetEmptyData, so every navigated event that finishes posts exactly one populateData call.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Analytics
{
    public class TopCustomerSaleViewModel : BaseViewModel
    {
        private string fieldForceName = "";
        private string fieldForceEmailAddress = "";
        private string updatedTillDate;
        private string webViewSource;

        public string FieldForceName
        {
            get => fieldForceName;
            set => SetProperty(ref fieldForceName, value);
        }

        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        public string UpdatedTillDate
        {
            get => updatedTillDate;
            set => SetProperty(ref updatedTillDate, value);
        }

        public string WebViewSource
        {
            get => webViewSource;
            set => SetProperty(ref webViewSource, value);
        }

        public ICommand WebViewNavigatedCommand => _webViewNavigatedCommand ?? (_webViewNavigatedCommand =
                                                      new Command<WebNavigatedEventArgs>(WebViewNavigatedAction));

        private ICommand _webViewNavigatedCommand;
        private readonly PageNavigationDetails _pageNavDetails;

        private readonly IMapper _mapper;
        private readonly IDashboardAnalyticRepository _dashboardAnalyticRepository;
        private readonly ITopBrandCustomerSaleRepository _topBrandCustomerSaleRepository;

        public TopCustomerSaleViewModel(PageNavigationDetails pageNavDetails,
                                        IMapper mapper,
                                        INavigationService navigationService,
                                        IDashboardAnalyticRepository dashboardAnalyticRepository,
                                        ITopBrandCustomerSaleRepository topBrandCustomerSaleRepository) : base(
            navigationService)
        {
            Title = "Top Sale";
            _pageNavDetails = pageNavDetails;
            _mapper = mapper;
            _dashboardAnalyticRepository = dashboardAnalyticRepository;
            _topBrandCustomerSaleRepository = topBrandCustomerSaleRepository;
            FieldForceName = _pageNavDetails.FieldForceName;
            FieldForceEmailAddress = _pageNavDetails.FieldForceEmail;
            WebViewSource = DependencyService.Get<Dependencies.IFileManager>()
                                             .GetAssetsUrl("TopSale/index.html");
        }

        /// <summary>
        /// Loads nothing; data arrives only through WebViewNavigatedAction once the page has
        /// loaded.
        /// </summary>
        public override async System.Threading.Tasks.Task InitializeAsync()
        {
            await System.Threading.Tasks.Task.FromResult(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on each navigated event of the WebView, so every page load refetches both sources.
        /// </summary>
        private async void WebViewNavigatedAction(WebNavigatedEventArgs eventArgs)
        {
            var dbResult = await _topBrandCustomerSaleRepository
                                 .GetTopCustomerSaleAsync(_pageNavDetails.FieldForceEmail)
                                 .ConfigureAwait(true);
            var jsonResult = string.Empty;

            // Null and empty results are handled alike: the empty call is sent and processing
            // stops.
            if (dbResult == null || !dbResult.Any())
            {
                SetEmptyData();
                return;
            }

            // The entity list is mapped into one TopCustomerSaleDto and then into the shared graph
            // shape. A null from either step also ends in the empty call.
            var topBrickSale = _mapper.Map<TopCustomerSaleDto>(dbResult);

            if (topBrickSale == null)
            {
                SetEmptyData();
                return;
            }

            var graphData = _mapper.Map<TopSaleGraphDataDto>(topBrickSale);

            if (graphData == null)
            {
                SetEmptyData();
                return;
            }

            // The title is set before serializing, so it reaches the page as part of the JSON.
            graphData.Title = "Customer Sale";
            graphData.CurrentMonth.ForEach(x =>
            {
                CultureInfo.CurrentCulture.TextInfo.ToTitleCase(x.Name.ToLower(CultureInfo.CurrentCulture));
            });

            var dashBoardResult = await _dashboardAnalyticRepository
                                        .GetByFieldForceEmailAddress(_pageNavDetails.FieldForceEmail)
                                        .ConfigureAwait(true);

            // Without a dashboard record the chart is still told to clear, through SetEmptyData.
            if (dashBoardResult == null)
            {
                SetEmptyData();
                return;
            }
            
            // Mapped through the customer-specific analysis DTO into the generic
            // TopSaleTsoAnalysisDto that the graph uses.
            graphData.TopSale =
                _mapper.Map<TopSaleTsoAnalysisDto>(_mapper.Map<TopCustomerSaleTsoAnalysisDto>(dashBoardResult));


            // The serialized JSON becomes a JavaScript object literal passed as populateData's
            // argument, giving a script such as populateData.call(this, {...}).
            jsonResult = JsonConvert.SerializeObject(graphData);

            MessagingCenter.Send(this, "InvokeWebViewEval", $"populateData.call(this, {jsonResult})");
        }

        /// <summary>
        /// Sends populateData with a JavaScript empty string literal as its argument; the script is
        /// populateData.call(this, '').
        /// </summary>
        private void SetEmptyData()
        {
            MessagingCenter.Send(this, "InvokeWebViewEval", $"populateData.call(this, '')");
        }
    }
}
