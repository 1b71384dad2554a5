/*
 * Shows one field-force user's trade orders for a chosen day, grouped into sections by customer.
 * Both the email and the date come from the PageNavigationDetails given at construction.
 * InitializeAsync loads the report once. The sync command starts an upload sync for the same email
 * and day; it does not reload the list.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using DorreRio.Services;

namespace DorreRio.ViewModels.Trade
{
    public class CustomerSelectionForTradeOrderViewModel : CollectionBaseViewModel<GroupableCollection<AnalyticTradeOrderDto>>
    {
        private ICommand syncNowCommand;
        private readonly IAnalyticTradeOrderService _tradeOrderService;
        private readonly PageNavigationDetails _pageNavigation;
        public ICommand SyncNowCommand => syncNowCommand ?? (syncNowCommand = new Command(SyncNowAction));
        public CustomerSelectionForTradeOrderViewModel(INavigationService navigationService, IAnalyticTradeOrderService tradeOrderService, PageNavigationDetails pageNavigation)
          : base(navigationService)
        {
            _tradeOrderService = tradeOrderService;
            _pageNavigation = pageNavigation;
            IsGroupedCollection = true;
            Title = "Product Order";
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
        }
        private void SyncNowAction()
        {
            // SelectedDateTime is read with .Value, so it must be set or this throws. The sync is
            // started without being awaited.
            SyncAppService.Instance.TradeProductOrderReportByDaySyncUp(_pageNavigation.FieldForceEmail, _pageNavigation.SelectedDateTime.Value);
        }

        private async Task InitializeCollectionAsync()
        {
            // Uses the same email and date as the sync above; a null date throws here as well.
            var collection = await _tradeOrderService.GetAnalyticTradeOrderReportAsync(
                 _pageNavigation.FieldForceEmail, _pageNavigation.SelectedDateTime.Value);

            // A null or empty result leaves the grouped list uninitialized.
            if (collection is null || !collection.Any())
            {
                return;
            }

            // The grouping key pairs CustomerName with CreatedAt. Two orders for the same customer
            // with different CreatedAt values become two separate sections, each headed by the
            // customer name.
            var groupedCollection =
                    collection.GroupBy(r => new { r.CustomerName, r.CreatedAt },
                            r => r)
                        .Select(r =>
                        {
                            return new GroupableCollection<AnalyticTradeOrderDto>(r.Key.CustomerName, "C", r);
                        });

            InitializeCollection(groupedCollection);
        }
    }
}
