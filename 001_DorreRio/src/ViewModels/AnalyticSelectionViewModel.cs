/*
 * Builds the menu of analytics reports and starts the chain of pages that leads to the chosen
 * report. Each menu entry carries a title, an icon glyph, a font family and an ordered list of
 * view-model types. Entries whose IsActive comes out false from the session configuration, naming
 * scheme or user level are filtered out before the list reaches AnalyticItemCollection. On
 * selection, the entry's type list goes to the navigation service together with either the
 * injected PageNavigationDetails, stamped first with that list, or a new NavigationData.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DorreRio.Helpers;
using Xamarin.Forms;
using System;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Contracts.General;
using System.Collections.Generic;
using System.Linq;

namespace DorreRio.ViewModels
{
    public class AnalyticSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on first read and cached, so the bound list always holds the same command.
        /// </summary>
        private ICommand selectionChangedCommand;

        public ICommand SelectionChangedCommand
        {
            get
            {
                return selectionChangedCommand ?? (selectionChangedCommand =
                    new Command<AnalyticNavigationItemDto>(SelectionChangedAction));
            }
        }

        public ObservableCollectionFast<AnalyticNavigationItemDto> AnalyticItemCollection { get; } =
            new ObservableCollectionFast<AnalyticNavigationItemDto>();

        private readonly PageNavigationDetails _pageNavDetails;
        private readonly ISessionService _sessionService;

        public AnalyticSelectionViewModel(PageNavigationDetails pageNavDetails,
            ISessionService sessionService,
            INavigationService navigationService) : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _sessionService = sessionService;
            Title = "Select...";
        }

        /// <summary>
        /// The menu is built synchronously, so an already completed task is returned.
        /// </summary>
        public override Task InitializeAsync()
        {
            InitializeAnalyticSelectionCollection();

            return Task.CompletedTask;
        }

        private async void SelectionChangedAction(AnalyticNavigationItemDto analyticItem)
        {
            // Null selections are ignored.
            if (analyticItem == null)
            {
                return;
            }

            // Broadcasts the clear-selection message from this view model before any navigation
            // starts.
            MessagingCenter.Send(this, "CollectionViewClearSelection");

            // Of the entries built below, only the sale-by-fieldforce entry includes
            // ProductSaleByFieldForceViewModel. Its chain starts at ProductViewModel instead of
            // FieldForceSelectionViewModel, and it is sent with a new, empty NavigationData rather
            // than the shared details.
            if (analyticItem.ViewModelNavigateTo.Contains(typeof(ProductSaleByFieldForceViewModel)))
            {
                await _navigationService.NavigateToNextViewModelAsync<AnalyticSelectionViewModel>(this,
                analyticItem.ViewModelNavigateTo, new NavigationData()).ConfigureAwait(false);
            }
            else
            {
                // Every other chain is first written onto the injected PageNavigationDetails, and
                // that same object is handed to the navigation service. A selection overwrites the
                // ViewModelNavigateTo stored by any earlier selection on this instance.
                _pageNavDetails.ViewModelNavigateTo = analyticItem.ViewModelNavigateTo;
                await _navigationService.NavigateToNextViewModelAsync<AnalyticSelectionViewModel>(this,
                analyticItem.ViewModelNavigateTo, _pageNavDetails).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The menu reflects the session configuration, naming scheme and current user at the time
        /// this method runs. A later change to those values shows up only when the method runs
        /// again.
        /// </summary>
        private void InitializeAnalyticSelectionCollection()
        {
            // TradeItemVisible is a comma-separated list of boolean flags read by position.
            // Entries 0, 1, 5, 6 and 7 turn on the trade items below, so the list must have at
            // least eight entries. Each entry must parse as a boolean ("True" or "False"), or
            // Convert.ToBoolean throws.
            var tradeItemVisible = _sessionService.Configuration.TradeItemVisible.Split(",");
            // The five trade entries read TradeItemVisible positions 0, 1, 5, 7 and 6 in that
            // order: Visit Report, Stock Report, Product Order, Product Survey and Customer Visit.
            // Their list order therefore does not follow the flag positions. Product Order and
            // Product Survey share the same chain, ending at
            // CustomerSelectionForTradeOrderViewModel, and differ only in title and flag. Top
            // Brick Sale and the brick product sale entry both use IsTopBrickSaleEnabled, so they
            // appear together or not at all.
            var analyticNavigationItemDtos = new List<AnalyticNavigationItemDto>()
            {
                new AnalyticNavigationItemDto
                {
                    // Several titles are built from the naming scheme. If the product term were
                    // "Item", the two sale entries would read "Item Sale" and "Item Sale by
                    // fieldforce". Attendance goes straight to date selection, while Coaching and
                    // all the sale entries skip date selection. The sale-by-fieldforce entry is
                    // hidden only for users whose LevelCode equals "07", compared as an exact
                    // string. The other entries not covered above follow their own configuration
                    // flags.
                    Title = "Fieldforce Attendance",
                    Icon = "\uF6A3",
                    FontFamily = "FAL",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.AnalyticsFieldForceAttendanceViewModel),
                    },
                    IsActive = true
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Call Reporting",
                    Icon = "\uF095",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(AnalyticReportedDoctorViewModel)
                    },
                    IsActive = true
                },
                new AnalyticNavigationItemDto
                {
                    Title = _sessionService.NamingScheme.AnalyticDoctorSummary,
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.DoctorSummaryViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsDoctorSummaryEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = _sessionService.NamingScheme.AnalyticPlannedDoctor,
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {

                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.AnalyticDoctorPlannedViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsScheduleReportingEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Coaching",
                    Icon = "\uF005",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        
                        typeof(FieldForceSelectionViewModel),
                        typeof(AnalyticCallReportFeedBackViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsCoachingEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Visit Report",
                    Icon = "\uF468",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.AnalyticCustomerCallReportViewModel)
                    },
                    IsActive = Convert.ToBoolean(tradeItemVisible[0])
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Stock Report",
                    Icon = "\uF468",
                   FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.AnalyticStockReportViewModel)
                    },
                    IsActive = Convert.ToBoolean(tradeItemVisible[1])
                },
                 new AnalyticNavigationItemDto
                {
                    Title = "Product Order",
                    Icon = "\uF468",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Trade.CustomerSelectionForTradeOrderViewModel)
                    },
                    IsActive = Convert.ToBoolean(tradeItemVisible[5])
                },
                 new AnalyticNavigationItemDto
                {
                    Title = "Product Survey",
                    Icon = "\uF468",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Trade.CustomerSelectionForTradeOrderViewModel)
                    },
                    IsActive = Convert.ToBoolean(tradeItemVisible[7])
                },
                  new AnalyticNavigationItemDto
                {
                    Title = "Customer Visit",
                    Icon = "\uF468",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.DateSelectionViewModel),
                        typeof(ViewModels.Analytics.AnalyticCustomerCallReportInstituteViewModel)
                    },
                    IsActive = Convert.ToBoolean(tradeItemVisible[6]),
                },
                new AnalyticNavigationItemDto
                {
                    Title = _sessionService.NamingScheme.Product + " Sale",
                    Icon = "\uF201",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ProductSaleViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsProductSaleEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = _sessionService.NamingScheme.Product + " Sale"+" by fieldforce",
                    Icon = "\uF201",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(ProductViewModel),
                        typeof(ProductSaleByFieldForceViewModel)
                    },
                    IsActive = _sessionService.CurrentUser.LevelCode != "07"
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Brand Sales",
                    Icon = "\uF080",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.BrandSaleViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsBrandSaleEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Top "+_sessionService.NamingScheme.Brick +" Sale",
                    Icon = "\uF201",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.TopBrickSaleViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsTopBrickSaleEnabled
                },
                new AnalyticNavigationItemDto
                {
                    Title = "Top "+_sessionService.NamingScheme.Customer +" Sale",
                    Icon = "\uF201",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.TopCustomerSaleViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsTopCustomerSaleEnabled
                },
                  new AnalyticNavigationItemDto
                {
                    Title = _sessionService.NamingScheme.Brick+" Product Sale",
                    Icon = "\uF201",
                    FontFamily = "FAS",
                    ViewModelNavigateTo = new Collection<Type>
                    {
                       
                        typeof(FieldForceSelectionViewModel),
                        typeof(ViewModels.Analytics.TopBrickProductSaleViewModel)
                    },
                    IsActive = _sessionService.Configuration.IsTopBrickSaleEnabled
                }
            };
            // Where keeps the list order, so active entries reach the collection in the order
            // written above. Even with every configuration flag off, Fieldforce Attendance and
            // Call Reporting remain, because their IsActive is fixed to true.
            AnalyticItemCollection.Reset(analyticNavigationItemDtos.Where(i => i.IsActive));
        }
    }
}
