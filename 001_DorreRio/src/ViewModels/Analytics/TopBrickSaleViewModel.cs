/*
 * Drives a WebView chart page of top brick sales for one field-force member. The constructor
 * points WebViewSource at the bundled TopSale page. Once that page reports navigation,
 * WebViewNavigatedAction reads the brick sales and the member's dashboard record, maps them into
 * one graph object and posts a JavaScript call carrying it as JSON through MessagingCenter.
 * InitializeAsync loads nothing, so data arrives only after the WebView has navigated.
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
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Analytics
{
    public class TopBrickSaleViewModel : BaseViewModel
    {
        private string fieldForceName = "";
        private string fieldForceEmailAddress = "";
        private string tillDateTime = "";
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

        public string TillDateTime
        {
            get => tillDateTime;
            set => SetProperty(ref tillDateTime, value);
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

        public TopBrickSaleViewModel(PageNavigationDetails pageNavDetails,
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
            // Resolved from the platform file manager, so the page URL depends on where each
            // platform keeps its assets.
            WebViewSource = DependencyService.Get<Dependencies.IFileManager>()
                                             .GetAssetsUrl("TopSale/index.html");
        }

        public override async System.Threading.Tasks.Task InitializeAsync()
        {
            await System.Threading.Tasks.Task.FromResult(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on each navigated event, so each page load refetches the data and posts it again.
        /// </summary>
        private async void WebViewNavigatedAction(WebNavigatedEventArgs eventArgs)
        {
            var dbResult = await _topBrandCustomerSaleRepository.GetTopBrickSaleAsync(_pageNavDetails.FieldForceEmail)
                                                                .ConfigureAwait(true);
            string jsonResult = string.Empty;

            // With no brick rows, jsonResult stays empty and the posted script is
            // populateData.call(this, ) with nothing after the comma.
            if (dbResult.Any())
            {
                // Mapped in two steps: the entity list becomes one TopBrickSaleDto, which then
                // becomes the shared graph shape.
                var topBrickSale = _mapper.Map<TopBrickSaleDto>(dbResult);
                var graphData = _mapper.Map<TopSaleGraphDataDto>(topBrickSale);
                graphData.Title = "Brick Sale";
                graphData.CurrentMonth.ForEach(x =>
                {
                    CultureInfo.CurrentCulture.TextInfo.ToTitleCase(x.Name.ToLower(CultureInfo.CurrentCulture));
                });

                var dashBoardResult = await _dashboardAnalyticRepository
                                            .GetByFieldForceEmailAddress(_pageNavDetails.FieldForceEmail)
                                            .ConfigureAwait(true);

                // A missing dashboard record returns before the message is sent, so the page gets
                // no populateData call at all, unlike the empty-rows case.
                if (dashBoardResult == null)
                {
                    return;
                }

                // The dashboard record passes through the brick-specific analysis DTO before
                // becoming the generic TopSaleTsoAnalysisDto that the graph expects.
                graphData.TopSale =
                    _mapper.Map<TopSaleTsoAnalysisDto>(_mapper.Map<TopBrickSaleTsoAnalysisDto>(dashBoardResult));


                // The JSON is inserted as a JavaScript object literal, which becomes the argument
                // to populateData.
                jsonResult = JsonConvert.SerializeObject(graphData);
            }

            // The message carries the script text; the subscriber for "InvokeWebViewEval" decides
            // how it runs.
            MessagingCenter.Send(this, "InvokeWebViewEval", $"populateData.call(this, {jsonResult})");
        }
    }
}
