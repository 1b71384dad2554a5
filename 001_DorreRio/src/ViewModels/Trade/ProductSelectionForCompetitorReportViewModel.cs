/*
 * Lists competitor-report products, lets the user pick one, and passes its ProductCode forward in
 * the shared navigation dictionary. The constructor wires the search event, and InitializeAsync
 * loads the products and sets single selection. Each search filters the loaded list by name or
 * code.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class ProductSelectionForCompetitorReportViewModel : CollectionBaseViewModel<CompetitorReportProductDto>
    {
        readonly IProductService _productService;
        readonly Dictionary<string, string> _navigationDetail;

        public ProductSelectionForCompetitorReportViewModel(INavigationService navigationService, IProductService productService, Dictionary<string, string> navigationDetail) : base(navigationService)
        {
            _productService = productService;
            _navigationDetail = navigationDetail;
            OnSearch += StockReportProductSelectionViewModel_OnSearch;
        }

        public override async System.Threading.Tasks.Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = $"Select Product";
            SelectionMode = SelectionMode.Single;
        }

        private async System.Threading.Tasks.Task InitializeCollectionAsync()
        {
            var items = await _productService.GetCompetitorReportProductsAsync();

            // A null or empty result skips InitializeCollection.
            if (items is null || !items.Any())
                return;

            InitializeCollection(items);
        }
        public override void SelectionChangedAction(CompetitorReportProductDto item)
        {
            if (item is null)
                return;
            // Removing before adding replaces any ProductCode left from an earlier pick, since Add
            // alone throws ArgumentException on a duplicate key. The same dictionary then goes on
            // to the next view model with all its earlier keys.
            _navigationDetail.Remove("ProductCode");
            _navigationDetail.Add("ProductCode", item.ProductCode);
            _navigationService.NavigateToNextViewModelAsync(_navigationDetail);
        }


        private void StockReportProductSelectionViewModel_OnSearch(object sender, string searchText)
        {
            try
            {
                // Case-insensitive substring match on Name or ProductCode, with a null field
                // counting as no match. For example, "ab" matches a product named "Tablet" or one
                // coded "AB12".
                IEnumerable<CompetitorReportProductDto> filteredCollection = UnFilteredCollection.Where(i => (i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false ) || (i.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false));
                ResetCollection(filteredCollection);
            }
            catch (Exception exc)
            {
                // Failures are reported to App Center Crashes instead of ending the search with an
                // exception.
                Crashes.TrackError(exc);
            }
        }
    }
}
