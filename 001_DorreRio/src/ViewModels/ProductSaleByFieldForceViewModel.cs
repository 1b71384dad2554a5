/*
 * Shows sales data for a set of selected products in a bundled HTML page. The constructor sets the
 * title, joins the product names for display and points the web view at the ProductSale page. When
 * the web view reports navigation, the bound command fetches sales for those product codes and the
 * current user, and derives day counts, the latest closing date and a totals object. It then sends
 * a populateData script call carrying both as JSON through MessagingCenter.
 */
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Dependencies;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class ProductSaleByFieldForceViewModel : BaseViewModel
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

        /// <summary>
        /// Kept for WebViewNavigatedAction, which sends their product codes in the query.
        /// </summary>
        private readonly IEnumerable<SelectedProduct> _selectedProducts;
        private readonly ISessionService _sessionService;

        public ProductSaleByFieldForceViewModel(List<SelectedProduct> selectedProducts,
            ISessionService sessionService,
            INavigationService navigationService)
            : base(navigationService)
        {
            _selectedProducts = selectedProducts;
            _sessionService = sessionService;

            // Product names are joined with a comma and a space, so two products A and B show as
            // "A, B".
            UserName = string.Join(", ", selectedProducts.Select(x => x.ProductName));
            Title = _sessionService.NamingScheme.Product + " Sale by fieldforce";
            WebViewSource = DependencyService.Get<IFileManager>().GetAssetsUrl("ProductSale/index.html");
        }

        #region override methods
        public override async Task InitializeAsync()
        {
            await Task.FromResult(true).ConfigureAwait(false);
        }
        #endregion
        /// <summary>
        /// Data is requested only after the page has navigated, so the script call targets a loaded
        /// page.
        /// </summary>
        private async void WebViewNavigatedAction(object obj)
        {
            var parameters = new GetProductSaleByFieldForceQuery
            {
                AppUserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                ProductCodes = _selectedProducts.Select(p => p.ProductCode).ToList()
            };

            List<ProductSaleDto> saleData = await new ProductSaleByFieldForceService().GetProductSaleByFieldForceAsync(parameters);

            // Both counts are the maximum across rows, so TotalDays of 30 and 31 give 31; a null
            // or empty result gives 0.
            int totalDays = saleData != null && saleData.Any() ? saleData.Max(x => x.TotalDays) : 0;
            int monthDays = saleData != null && saleData.Any() ? saleData.Max(x => x.MonthDays) : 0;

            if (saleData != null && saleData.Any())
            {
                // Picks the greatest non-null ClosingDate by string ordering. With no dated rows
                // it becomes an empty string, and with no data at all TillDateTime keeps its
                // earlier value.
                TillDateTime = saleData
                    .Where(sale => sale.ClosingDate != null)
                    .OrderByDescending(sale => sale.ClosingDate)
                    .FirstOrDefault()?.ClosingDate ?? "";
            }
            // An empty list still goes through GenerateTotal with zero day counts; only a null
            // result uses a default ProductSaleTotal.
            ProductSaleTotal total = saleData != null
                ? new ProductSaleServices().GenerateTotal(saleData, totalDays, monthDays)
                : new ProductSaleTotal();

            //converts C# saleData object to array of json

            string listcustomJason = JsonConvert.SerializeObject(saleData);
            string totalCustomJason = JsonConvert.SerializeObject(total);

            // Both JSON values are spliced directly into the script text as its two arguments; a
            // null list serializes as null.
            MessagingCenter.Send(this, "InvokeWebViewEval",
                "populateData.call(this, " + listcustomJason + ", " + totalCustomJason + ")");
        }
    }
}
