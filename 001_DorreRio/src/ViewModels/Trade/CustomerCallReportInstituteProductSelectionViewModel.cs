/*
 * Lists the stock-report products so the user can pick several, filters them as the user searches,
 * and passes the guids of the picked products to the next screen together with the unchanged
 * navigation dictionary. The list is loaded in InitializeAsync. The base class's search event is
 * wired to a filter over the unfiltered list, and the Next command sends the selection onward.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerCallReportInstituteProductSelectionViewModel : CollectionBaseViewModel<StockReportProductDto>
    {
        private ICommand nextClickCommand;
        private readonly IProductService _productService;
        private readonly Dictionary<string, string> _navigationDetail;

        public ICommand NextClickCommand => nextClickCommand ?? (nextClickCommand = new Command(NextClickedAction));

        [SuppressMessage("ReSharper", "StyleCop.SA1201")]

        public CustomerCallReportInstituteProductSelectionViewModel(INavigationService navigationService, IProductService productService, Dictionary<string, string> navigationDetail)
             : base(navigationService)
        {
            _productService = productService;
            _navigationDetail = navigationDetail;
            // The subscription is made once here, so every search raised by the base class goes
            // through the filter below.
            OnSearch += StockReportProductSelectionViewModel_OnSearch;
        }

        /// <inheritdoc />
        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = "Select Product";
            // Multiple selection is switched on after loading. The collection is already populated
            // when this setting applies.
            SelectionMode = SelectionMode.Multiple;
        }
        private async Task InitializeCollectionAsync()
        {
            var productsCollection = await _productService.GetStockReportProductsAsync();

            // When the service returns null or no products, InitializeCollection is never called
            // and the list stays empty.
            if (productsCollection is null || !productsCollection.Any())
            {
                return;
            }
            InitializeCollection(productsCollection);
        }

        private void StockReportProductSelectionViewModel_OnSearch(object sender, string searchText)
        {
            try
            {
                // Matches on name or product code, ignoring case. The ?. plus == true pattern
                // treats a null field as no match. For example, "tab" matches a product named
                // "Tablet".
                var filteredItem = UnFilteredCollection.Where(i => i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true ||
                i.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true);

                ResetCollection(filteredItem);
            }
            catch (Exception e)
            {
                // Any error is reported to App Center and the current list is left unchanged.
                Crashes.TrackError(e);
            }
        }
        [SuppressMessage("ReSharper", "StyleCop.SA1313")]
        private async void NextClickedAction()
        {
            // Does nothing when no product is selected.
            if (!SelectedItems.Any())
            {
                return;
            }

            // Collects the guids of the selected items and passes them on together with the
            // original navigation dictionary.
            var productGuidCollection = SelectedItems.Select(p => p.Guid).ToList();
            await _navigationService.NavigateToNextViewModelAsync(_navigationDetail, productGuidCollection);
        }


    }
}
