/*
 * Shows one field-force member's stock report for the selected day, grouped by customer, and can
 * sync that day's stock data. The constructor marks the collection as grouped and copies the email
 * and date from the navigation details into bindable properties. InitializeAsync loads the product
 * rows for that email and date, groups them by customer name into GroupableCollection items, and
 * passes them to the base collection before setting the title. Without a selected date, neither
 * loading nor syncing happens.
 */
using DorreRio.ViewModels.Base;
using System;
using Xamarin.Forms;
using Autofac;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Models;
using DorreRio.Helpers;
using DorreRio.Services;
using System.Windows.Input;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Data;
using DorreRio.Models.Dtos.Analytics;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticStockReportViewModel : CollectionBaseViewModel<GroupableCollection<AnalyticStockReportProductDto>>
    {
        private DateTime reportingDateTime;
        private string fieldForceEmailAddress;
        private ICommand syncNowCommand;
        private readonly IAnaylticTradeStockReportService _stockReportService;
        private readonly IDialogService _dialogService;
        private readonly IProductService _productService;
        private readonly ISessionService _sessionService;
        private readonly PageNavigationDetails _pageNavDetails;

        //Fields
        public DateTime ReportingDateTime
        {
            get => reportingDateTime;
            set => SetProperty(ref reportingDateTime, value);
        }

        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        //Commands
        public ICommand SyncNowCommand => syncNowCommand ?? (syncNowCommand = new Command(SyncNowAction));

        public AnalyticStockReportViewModel(
            PageNavigationDetails pageNavigationDetails,
            INavigationService navigationService,
            IAnaylticTradeStockReportService stockReportService,
            IDialogService dialogService,
            IProductService productService,
            PageNavigationDetails pageNavDetails,
            ISessionService sessionService
        ) : base(navigationService)
        {
            _stockReportService = stockReportService;
            _dialogService = dialogService;
            _productService = productService;
            _sessionService = sessionService;
            _pageNavDetails = pageNavDetails;

            // The base collection is told that its items are groups, because each item here is a
            // GroupableCollection rather than a single row.
            IsGroupedCollection = true;
            ReportingDateTime = _pageNavDetails.SelectedDateTime ?? DateTime.MinValue;
            FieldForceEmailAddress = _pageNavDetails.FieldForceEmail;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();

            // The title is set only after the load finishes, so it stays empty while data is
            // loading.
            Title = "Stock Report";
        }

        async Task InitializeCollectionAsync()
        {
            // A missing date leaves the collection empty instead of throwing, which is different
            // from the other report view models.
            if (!_pageNavDetails.SelectedDateTime.HasValue)
                return;

            var stocks = await _stockReportService.GetStockReportCustomerProductByDate(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);

            // GroupBy keeps the groups in the order each customer first appears. Rows for customer
            // A, then B, then A again give two groups, A holding two rows and B holding one. Each
            // group is keyed by the customer name with the fixed tag "C".
            var groupedStocks = stocks.GroupBy(r => new { r.CustomerName }).Select(r => new GroupableCollection<AnalyticStockReportProductDto>(r.Key.CustomerName, "C", r));

            InitializeCollection(groupedStocks);
        }

        private void SyncNowAction()
        {
            // Without a date nothing is synced, matching the check in InitializeCollectionAsync.
            if (!_pageNavDetails.SelectedDateTime.HasValue)
                return;
            SyncAppService.Instance.TradeStockReportByDaySyncUp(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);
        }
    }
}
