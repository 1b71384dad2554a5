/*
 * Shows the trade actions a user may open for the current customer. A fixed list of nine items is
 * built, and each is enabled by the matching position in the comma-separated TradeItemVisible
 * setting. Only the enabled items are shown. Picking an item attaches that item's view model types
 * to the navigation service and moves to the next view model, passing along the navigation
 * dictionary received at construction.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.Services;
using DorreRio.Contracts.General;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class TradeItemSelectionViewModel : CollectionBaseViewModel<TradeItemDto>
    {
        /// <summary>
        /// Received from the caller and passed unchanged to every screen opened from this list.
        /// </summary>
        private readonly Dictionary<string, string> _naviationDetail;
        private readonly ISessionService _sessionService;

        public TradeItemSelectionViewModel(
            Contracts.General.INavigationService navigationService, 
            ISessionService sessionService,
            Dictionary<string, string> naviationDetail) : base(navigationService)
        {
            _sessionService = sessionService;
            Title = "Trade items";
            // Single selection, so each tap yields one item for SelectionChangedAction.
            SelectionMode = SelectionMode.Single;
            _naviationDetail = naviationDetail;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
        }

        private Task InitializeCollectionAsync()
        {
            // Flags are positional: entry 0 controls Visit Status and entry 8 controls Customer
            // Survey, following the order of the list below. Fewer than nine entries throws
            // IndexOutOfRangeException, any entry that is not true or false text throws
            // FormatException, and a null setting throws NullReferenceException. Example:
            // "true,false,true,false,false,true,false,false,true" shows Visit Status, TPOSM
            // Segment, Order and Customer Survey.
            string[] tradeMenuList = _sessionService.Configuration.TradeItemVisible.Split(",");
            List<TradeItemDto> tradeList = new List<TradeItemDto>
            {
                new TradeItemDto
                {
                    // Each ViewModelNavigateTo lists the view model types handed to the navigation
                    // service when the item is picked. Stock Segment and Customer Visit share
                    // StockReportProductSelectionViewModel but end in different create screens.
                    // Sub Customer Order puts SubCustomerSelectionViewModel ahead of the same pair
                    // used by Order.
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    Title = "Visit Status",
                    IsActive = bool.Parse(tradeMenuList[0]),
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(CustomerCallReportCreateViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    Title = "Stock Segment",
                    IsActive = Convert.ToBoolean(tradeMenuList[1]),
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(StockReportProductSelectionViewModel),
                        typeof(StockReportCreateViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    IsActive = Convert.ToBoolean(tradeMenuList[2]),
                    Title = "TPOSM Segment",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(ProductSelectionForTPOSMReportViewModel),
                        typeof(TPOSMCreateViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    Title = "PPOSM Segment",
                    IsActive = Convert.ToBoolean(tradeMenuList[3]),
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(PPOSMCreateViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    Title = "Competitor Segment",
                    IsActive = Convert.ToBoolean(tradeMenuList[4]),
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(ProductSelectionForCompetitorReportViewModel),
                        typeof(CompetitorProductAddViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    IsActive = Convert.ToBoolean(tradeMenuList[5]),
                    Title = "Order",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(ProductSelectionForTradeOrderViewModel),
                        typeof(TradeOrderAddViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    IsActive = Convert.ToBoolean(tradeMenuList[6]),
                    Title = "Customer Visit",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(StockReportProductSelectionViewModel),
                        typeof(CustomerCallReportInstituteCreateViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    IsActive = Convert.ToBoolean(tradeMenuList[7]),
                    Title = "Sub Customer Order",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(SubCustomerSelectionViewModel),
                        typeof(ProductSelectionForTradeOrderViewModel),
                        typeof(TradeOrderAddViewModel),
                    }
                },
                new TradeItemDto
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAR",
                    Title = "Customer Survey",
                    IsActive = Convert.ToBoolean(tradeMenuList[8]),
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(CustomerSurveyViewModel)
                    }
                },
            };
            // Where keeps the list order, so visible items stay in the order above with disabled
            // ones dropped; an all-false setting leaves the collection empty.
            CollectionItemSource.Reset(tradeList.Where(i => i.IsActive));
            // Nothing here awaits, so a completed task is returned to fit the async
            // initialization.
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null item is ignored. The item's collection is attached before
        /// NavigateToNextViewModelAsync is called, so that call runs after this item's types are in
        /// place.
        /// </summary>
        public override void SelectionChangedAction(TradeItemDto item)
        {
            if (item is null)
                return;

            _navigationService.AttachNavigationCollection(this, item.ViewModelNavigateTo);
            // The navigation task is discarded, so this method returns before the next screen is
            // shown.
            _ = _navigationService.NavigateToNextViewModelAsync(_naviationDetail);
        }
    }
}
