/*
 * Shows one field-force member's sales in the bundled ProductSale web page. The constructor takes
 * the name and email from the page navigation details and sets the title and page source. Once the
 * web view has navigated, the command fetches sales grouped by name, takes day counts and the
 * first row's closing date, and reads the sale closing date from the dashboard repository. It then
 * sends populateData with the list, the totals and that date through MessagingCenter.
 */
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Exceptions;
using DorreRio.Extensions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{

    public class ProductSaleViewModel : BaseViewModel
    {
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }
        private string userName;

        public string FieldForceEmailDisplay
        {
            get => fieldForceEmailDisplay;
            set => SetProperty(ref fieldForceEmailDisplay, value);
        }
        private string fieldForceEmailDisplay;

        public string TillDateTime
        {
            get => tillDateTime;
            set => SetProperty(ref tillDateTime, value);
        }
        private string tillDateTime;


        public string WebViewSource
        {
            get => webViewSource;
            set => SetProperty(ref webViewSource, value);
        }
        private string webViewSource = "";

        public ICommand WebViewNavigatedCommand => _webViewNavigatedCommand ??
            (_webViewNavigatedCommand = new Command(WebViewNavigatedAction));
        private ICommand _webViewNavigatedCommand;

        private readonly ISessionService _sessionService;
        private readonly PageNavigationDetails _pageNavDetails;

        public ProductSaleViewModel(
            PageNavigationDetails pageNavDetails,
            ISessionService sessionService,
            INavigationService navigationService)
            : base(navigationService)
        {
            _sessionService = sessionService;
            _pageNavDetails = pageNavDetails;

            Title = _sessionService.NamingScheme.Product + " Sale";

            UserName = _pageNavDetails.FieldForceName;
            FieldForceEmailDisplay = _pageNavDetails.FieldForceEmail;

            this.WebViewSource = DependencyService.Get<IFileManager>().GetAssetsUrl("ProductSale/index.html");
        }
        #region override methods
        public override async Task InitializeAsync()
        {
            await Task.FromResult(true).ConfigureAwait(false);
        }
        #endregion

        /// <summary>
        /// Runs after the page navigates, so the data arrives once the page's script is loaded. The
        /// catch rethrows the exception unchanged.
        /// </summary>
        private async void WebViewNavigatedAction(object obj)
        {
            try
            {
                // The query is keyed by the field-force member's email and level code from the
                // navigation details, not by the signed-in user.
                var parameters = new ProductSaleQuery(_pageNavDetails.FieldForceEmail, _pageNavDetails.LevelCode);

                List<ProductSaleDto> saleData = await new ProductSaleServices().GetList(parameters, groupBy: "Name");

                // Maximum day counts across rows, or 0 for a null or empty list.
                int totalDays = saleData != null && saleData.Any() ? saleData.Max(x => x.TotalDays) : 0;
                int monthDays = saleData != null && saleData.Any() ? saleData.Max(x => x.MonthDays) : 0;

                if (saleData != null && saleData.Any())
                {
                    // Uses the first row's ClosingDate as returned, with no ordering; with no
                    // data, TillDateTime keeps its earlier value.
                    TillDateTime = saleData.First().ClosingDate;
                }
                // Fetched separately from the sales list and passed to the page as the third
                // script argument.
                DateTime closingDate = await AppContainer.Resolve<IDashboardAnalyticRepository>().GetSaleClosingDateAsync();

                // A null result uses a default ProductSaleTotal; an empty list is totalled with
                // zero day counts.
                ProductSaleTotal total = saleData != null
                    ? new ProductSaleServices().GenerateTotal(saleData, totalDays, monthDays)
                    : new ProductSaleTotal();

                //converts C# saleData object to array of json

                string listcustomJason = JsonConvert.SerializeObject(saleData);
                string totalCustomJason = JsonConvert.SerializeObject(total);

                // The format places the two JSON values unquoted and the closing date in single
                // quotes as year-month-day, with a four-digit year and two-digit month and day.
                MessagingCenter.Send(this, "InvokeWebViewEval",
                    String.Format("populateData.call(this, {0}, {1}, '{2:yyyy-MM-dd}')", listcustomJason, totalCustomJason, closingDate));
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
