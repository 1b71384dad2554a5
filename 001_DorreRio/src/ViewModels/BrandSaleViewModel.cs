/*
 * Shows brand sales for a field-force member in a local HTML page. The constructor takes the
 * member's name, email and level code from the navigation details and points the web view at the
 * bundled ProductSale page. Once the page reports navigation, the sales are fetched and pushed
 * into it as a JavaScript call through MessagingCenter.
 */
using Xamarin.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.Models.Dtos;
using System.Collections.ObjectModel;
using DorreRio.Dependencies;
using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    public class BrandSaleViewModel : BaseViewModel
    {
        private string userName;
        private string fieldForceEmailDisplay;
        private string tillDateTime;
        private string webViewSource;
        private ICommand _webViewNavigatedCommand;

        private readonly PageNavigationDetails pageNavigationDetails;

        public string UserName { get => userName; set => SetProperty(ref userName, value); }
        public string FieldForceEmailDisplay { get => fieldForceEmailDisplay; set => SetProperty(ref fieldForceEmailDisplay, value); }
        public string TillDateTime { get => tillDateTime; set => SetProperty(ref tillDateTime, value); }
        public string WebViewSource { get => webViewSource; set => SetProperty(ref webViewSource, value); }
        public ICommand WebViewNavigatedCommand => _webViewNavigatedCommand ?? (_webViewNavigatedCommand = new Command(WebViewNavigatedAction));
        public ObservableCollection<ProductSaleDto> ProductSaleList { get; } = new ObservableCollection<ProductSaleDto>();

        public BrandSaleViewModel(PageNavigationDetails pageNavigationDetails, INavigationService navigationService) : base(navigationService)
        {
            Title = "Brand Sales";
            this.UserName = pageNavigationDetails.FieldForceName;
            this.FieldForceEmailDisplay = pageNavigationDetails.FieldForceEmail;
            this.pageNavigationDetails = pageNavigationDetails;
            // Resolves the bundled asset location through the platform IFileManager; data is only
            // sent once WebViewNavigatedCommand runs.
            WebViewSource = DependencyService.Get<IFileManager>().GetAssetsUrl("ProductSale/index.html");
        }

        public override async Task InitializeAsync()
        {
            await Task.FromResult(true).ConfigureAwait(false);
        }

        private async void WebViewNavigatedAction(object obj)
        {
            var productSaleService = new ProductSaleServices();
            ProductSaleQuery productSaleQuery = new ProductSaleQuery(pageNavigationDetails.FieldForceEmail, pageNavigationDetails.LevelCode);
            // ConfigureAwait(true) resumes on the captured context, so TillDateTime is set from
            // there.
            var saleProducts = await productSaleService.GetList(productSaleQuery, "Grp").ConfigureAwait(true);

            // With a null or empty result, both day counts are 0 and TillDateTime keeps its
            // previous value. For example, rows with TotalDays 20 and 22 give totalDays 22.
            var hasSales = saleProducts != null && saleProducts.Any();
            var totalDays = hasSales ? saleProducts.Max(x => x.TotalDays) : 0;
            var monthDays = hasSales ? saleProducts.Max(x => x.MonthDays) : 0;

            if (saleProducts != null && saleProducts.Any())
                TillDateTime = saleProducts.Where(sale => sale.ClosingDate != null).OrderByDescending(sale => sale.ClosingDate).FirstOrDefault()?.ClosingDate ?? "";

            // Json.NET writes a null list as null, so the script text then contains that literal.
            var productsStringify = JsonConvert.SerializeObject(saleProducts);
            var totalStringify = JsonConvert.SerializeObject(productSaleService.GenerateTotal(saleProducts, totalDays, monthDays));
            // Builds a call such as populateData.call(this, [...], {...}) from the two JSON
            // literals and broadcasts it under "InvokeWebViewEval" with this view model as sender.
            MessagingCenter.Send(this, "InvokeWebViewEval", $"populateData.call(this, {productsStringify}, {totalStringify})");
        }
    }
}
