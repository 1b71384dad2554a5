/*
 * Lets the user pick one or more stock-report products and forwards their Guids to the next view
 * model. InitializeAsync loads every stock-report product from the product service into the base
 * collection, then sets the title and multiple selection. The OnSearch handler filters the
 * unfiltered list by name or product code and resets the visible collection. The Next command
 * reads SelectedItems and passes the Guids on together with the navigation detail dictionary
 * received in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class StockReportProductSelectionViewModel : CollectionBaseViewModel<StockReportProductDto>
    {
        private ICommand nextClickCommand;
        private readonly IProductService _productService;
        private readonly Dictionary<string, string> _navigationDetail;

        public ICommand NextClickCommand => nextClickCommand ?? (nextClickCommand = new Command(NextClickedAction));

        public StockReportProductSelectionViewModel(
            INavigationService navigationService,
            IProductService productService,
            Dictionary<string, string> navigationDetail)
            : base(navigationService)
        {
            _productService = productService;
            _navigationDetail = navigationDetail;
            // Subscribed in the constructor, so search is already wired before InitializeAsync
            // fills the list.
            OnSearch += StockReportProductSelectionViewModel_OnSearch;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = "Select Product";
            SelectionMode = SelectionMode.Multiple;
        }

        private async Task InitializeCollectionAsync()
        {
            // This overload takes no Guid list and fetches the full product set to choose from.
            var products = await _productService.GetStockReportProductsAsync();

            // A null or empty result returns early and leaves the collection as it was; the title
            // and selection mode are still set afterwards.
            if (products == null || !products.Any())
            {
                return;
            }

            InitializeCollection(products);
        }

        private void StockReportProductSelectionViewModel_OnSearch(object sender, string searchText)
        {
            try
            {
                // The ?. with == true makes a null Name or ProductCode count as a non-match. For
                // example, "pr01" matches ProductCode "PR01" because the compare ignores case. A
                // null searchText makes Contains throw ArgumentNullException, which is sent to App
                // Center Crashes instead of propagating.
                var filteredProducts =
                    UnFilteredCollection
                        .Where(i =>
                            i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                            i.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true);

                ResetCollection(filteredProducts);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        private async void NextClickedAction()
        {
            // An empty selection does nothing, so navigation only happens with at least one Guid.
            if (!SelectedItems.Any())
            {
                return;
            }

            // The Guids are copied into a List before the awaited navigation, so later selection
            // changes do not alter what was sent.
            var productGuids = SelectedItems.Select(p => p.Guid).ToList();
            await _navigationService.NavigateToNextViewModelAsync(_navigationDetail, productGuids);
        }
    }
}
