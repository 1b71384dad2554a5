/*
 * Shows the sub-customers of the current customer for a single pick and moves on once one is
 * chosen. InitializeAsync loads the list using the DoctorCode entry of the navigation detail
 * dictionary, then sets the title and single selection. Choosing an item writes its code into that
 * same dictionary under SubCustomerCode and navigates forward with it. Search text narrows the
 * unfiltered list by name only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class SubCustomerSelectionViewModel : CollectionBaseViewModel<SubCustomerDto>
    {
        private readonly ISubCustomerService _subCustomerService;
        private readonly Dictionary<string, string> _navigationDetail;

        public SubCustomerSelectionViewModel(
            INavigationService navigationService,
            ISubCustomerService subCustomerService,
            Dictionary<string, string> navigationDetail)
            : base(navigationService)
        {
            _subCustomerService = subCustomerService;
            _navigationDetail = navigationDetail;
            OnSearch += SubCustomerSelectionViewModel_OnSearch;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
            Title = "Select Sub Customer";
            SelectionMode = SelectionMode.Single;
        }

        private async Task InitializeCollectionAsync()
        {
            // The DoctorCode key must be present; the dictionary indexer throws
            // KeyNotFoundException if it is missing.
            var products = await _subCustomerService.GetSubCustomerCollectionAsync(_navigationDetail["DoctorCode"]);

            if (products == null || !products.Any())
            {
                return;
            }

            InitializeCollection(products);
        }

        public override void SelectionChangedAction(SubCustomerDto item)
        {
            // A null item is ignored, so clearing the selection does not navigate.
            if (item == null)
            {
                return;
            }

            // Remove comes before Add because Dictionary.Add throws on an existing key; picking a
            // second sub-customer would otherwise fail. Remove just returns false when the key is
            // absent. The dictionary is the instance passed to the constructor, so anyone holding
            // it sees the change.
            _navigationDetail.Remove("SubCustomerCode");
            _navigationDetail.Add("SubCustomerCode", item.Code);

            // The returned task is not awaited, so this method returns before navigation
            // completes.
            _navigationService.NavigateToNextViewModelAsync(_navigationDetail);
        }

        private void SubCustomerSelectionViewModel_OnSearch(object sender, string searchText)
        {
            try
            {
                // Only Name is matched, case-insensitively; a null Name counts as a non-match, and
                // a null searchText throws inside Contains and lands in the catch.
                var filteredSubCustomers = UnFilteredCollection.Where(i => i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true);
                ResetCollection(filteredSubCustomers);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }
    }
}
