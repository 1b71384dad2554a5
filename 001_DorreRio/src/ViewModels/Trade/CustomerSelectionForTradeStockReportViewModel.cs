/*
 * Loads the stock-report customer records for one field-force email and date, groups them and
 * hands the groups to the base collection as a grouped list. Both query values come from the
 * PageNavigationDetails passed to the constructor, and InitializeAsync runs the single load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.ViewModels.Base;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerSelectionForTradeStockReportViewModel : CollectionBaseViewModel<GroupableCollection<AnalyticStockReportCustomerDto>>
    {
        readonly IAnaylticTradeStockReportService _tradeStockReportService;
        readonly PageNavigationDetails _pageNavigation;
        public CustomerSelectionForTradeStockReportViewModel(INavigationService navigationService,
            IAnaylticTradeStockReportService tradeStockReportService,
            PageNavigationDetails pageNavigation) : base(navigationService)
        {
            _tradeStockReportService = tradeStockReportService;
            _pageNavigation = pageNavigation;
            IsGroupedCollection = true;

            Title = "Customers";
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
        }

        private async Task InitializeCollectionAsync()
        {
            // SelectedDateTime must hold a value here, because reading Value on an empty nullable
            // throws InvalidOperationException.
            var items = await _tradeStockReportService.GetStockReportCustomerByDate(_pageNavigation.FieldForceEmail, _pageNavigation.SelectedDateTime.Value);

            // A null or empty result returns before InitializeCollection, so it is not called at
            // all.
            if (items is null || !items.Any())
                return;

            // Records are grouped by customer name and creation time together, but each group's
            // heading is only the name. One customer with records at two different times therefore
            // yields two groups under the same heading.
            IEnumerable<GroupableCollection<AnalyticStockReportCustomerDto>> filterCollecction = items.GroupBy(
                r => new
                {
                    r.CustomerName,
                    r.CreatedAt
                })
                .Select(r => new GroupableCollection<AnalyticStockReportCustomerDto>(r.Key.CustomerName, @"C", r));
            
            InitializeCollection(filterCollecction);
        }
    }
}
