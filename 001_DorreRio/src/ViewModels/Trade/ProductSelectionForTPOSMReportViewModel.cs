/*
 * Lists TPOSM-report products for a single choice and forwards the chosen ProductCode through the
 * shared navigation dictionary to the next view model. InitializeAsync loads the products and then
 * sets the title and single selection. The OnSearch handler wired in the constructor narrows the
 * list on each search.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using Application = Xamarin.Forms.Application;

namespace DorreRio.ViewModels.Trade
{
    public class ProductSelectionForTPOSMReportViewModel :CollectionBaseViewModel<TPOSMReportProductDto>
    {
        readonly IProductService _productService;
        readonly Dictionary<string, string> _navigationDetail;

        public ProductSelectionForTPOSMReportViewModel(INavigationService navigationService, IProductService productService, Dictionary<string, string> navigationDetail) : base(navigationService)
        {
            _productService = productService;
            _navigationDetail = navigationDetail;
            OnSearch += StockReportProductSelectionViewModel_OnSearch;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = $"Select Product";
            SelectionMode = SelectionMode.Single;
        }

        private async Task InitializeCollectionAsync()
        {
            var items = await _productService.GetTPOSMReportProductsAsync();

            // A null or empty result leaves CollectionItemSource untouched.
            if (items is null || !items.Any())
                return;

            // Items go straight into CollectionItemSource through Reset, not through
            // InitializeCollection as in the competitor-report selection.
            CollectionItemSource.Reset(items);
        }
        public override void SelectionChangedAction(TPOSMReportProductDto item)
        {
            if (item is null)
                return;
            // Removing first lets a repeated selection overwrite ProductCode, since Dictionary.Add
            // throws on an existing key.
            _navigationDetail.Remove("ProductCode");
            _navigationDetail.Add("ProductCode", item.ProductCode);
            _navigationService.NavigateToNextViewModelAsync(_navigationDetail);
        }


        private void StockReportProductSelectionViewModel_OnSearch(object sender, string searchText)
        {
            try
            {
                // Matches searchText case-insensitively anywhere in Name or ProductCode, treating
                // a null field as no match; for example "ab" matches "Tablet".
                IEnumerable<TPOSMReportProductDto> filteredCollection = UnFilteredCollection.Where(i => (i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false) || (i.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false));
                ResetCollection(filteredCollection);
            }
            catch (Exception exc)
            {
                // Errors are sent to App Center Crashes, and the handler returns without
                // rethrowing.
                Crashes.TrackError(exc);
            }
        }
    }
}
