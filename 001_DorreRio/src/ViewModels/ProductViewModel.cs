/*
 * Backs a product list screen. It loads the products for the doctor code in the navigation data,
 * keeps the full list for searching, and shows a selectable copy in Products. Searches filter the
 * full list on a background task and push the result back to Products on the main thread, and each
 * new search cancels the one before it. The items the user picked become SelectedProduct records,
 * which are passed to either the sale-by-field-force or the report-addition view model, depending
 * on which view model led here. PDF and video links are offered only on Android, and only when the
 * session configuration enables them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.ViewModels.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class ProductViewModel : BaseViewModel
    {
        private bool isPdfEnabled;
        private bool isVideoEnabled;
        private bool listviewRefreshing;
        private int itemCount;
        private bool isActionButtonVisible;
        private ICommand nextTapCommand;
        private ICommand pdfTapCommand;
        private ICommand videoTapCommand;
        private ICommand reportTapCommand;
        private ICommand searchCommand;
        private Task searchTask;
        private CancellationTokenSource searchCancellationTokenSource;

        /// <summary>
        /// Full product list as loaded. Searches filter this list rather than Products, so clearing
        /// the search text can bring back every item.
        /// </summary>
        private readonly List<ProductWithFlags> unFilteredCollection = new List<ProductWithFlags>();
        /// <summary>
        /// Navigation context passed on to ReportAdditionViewModel. NavigatePage also writes the
        /// product code and click time into it.
        /// </summary>
        private readonly NavigationData _navigationData;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly ISessionService _sessionService;
        private readonly IProductService _productService;

        public bool IsPDFEnabled { get => isPdfEnabled; set => SetProperty(ref isPdfEnabled, value); }
        public bool IsVideoEnabled { get => isVideoEnabled; set => SetProperty(ref isVideoEnabled, value); }
        public bool ListviewRefreshing { get => listviewRefreshing; set => SetProperty(ref listviewRefreshing, value); }
        public int ItemCount { get => itemCount; set => SetProperty(ref itemCount, value); }
        public bool IsActionButtonVisible { get => isActionButtonVisible; set => SetProperty(ref isActionButtonVisible, value); }
        public string SelectItemName { get; set; }
        public ICommand NextTapCommand => nextTapCommand ?? (nextTapCommand = new Command(NextTapAction));
        public ICommand PdfTapCommand => pdfTapCommand ?? (pdfTapCommand = new Command<ProductWithFlags>(PdfTapAction));
        public ICommand VideoTapCommand => videoTapCommand ?? (videoTapCommand = new Command<ProductWithFlags>(VideoTapAction));
        public ICommand ReportTapCommand => reportTapCommand ?? (reportTapCommand = new Command<ProductWithFlags>(ReportTapAction));
        public ICommand SearchCommand => searchCommand ?? (searchCommand = new Command<string>(SearchAction));
        public SelectableObservableCollection<ProductWithFlags> Products { get; } = new SelectableObservableCollection<ProductWithFlags>();

        public ProductViewModel(NavigationData navigationData, INavigationService navigationService, IProductService productService, AppTimeManagementService timeManagementService, ISessionService sessionService)
            : base(navigationService)
        {
            _navigationData = navigationData;
            _timeManagementService = timeManagementService;
            _sessionService = sessionService;
            _productService = productService;
            // A missing product name in the naming scheme gives an empty title. In the next line a
            // null name just leaves a gap, as in "Select  by priority".
            Title = _sessionService.NamingScheme.Product ?? "";
            SelectItemName = "Select "+ _sessionService.NamingScheme.Product+" by priority";

            // The action button is hidden when this screen was opened from the analytics
            // selection. This matches the branch in NextTapAction that sends those users to the
            // sales screen instead.
            if (!IsNavigatedFrom<AnalyticSelectionViewModel>())
            {
                IsActionButtonVisible = true;
            }

            // Each flag needs both the configuration switch and an Android device. On any other
            // platform both stay false whatever the configuration says.
            IsVideoEnabled = _sessionService.Configuration.IsVideoEnabled && DeviceInfo.Platform == DevicePlatform.Android;
            IsPDFEnabled = _sessionService.Configuration.IsPdfEnabled && DeviceInfo.Platform == DevicePlatform.Android;
        }

        public async override Task InitializeAsync()
        {
            // Logic added for latest android version search does not find any solution for AndroidX to default
            if (ShouldWeAddSearchBar())
            {
                // The search bar is added before the products load, so it is present even while
                // the list is still empty.
                AddSearchBar();
            }
            await InitializeProductCollection()
                .ConfigureAwait(false);
        }

        private void SearchAction(string searchText)
        {
            try
            {
                // Cancels the search still running so an older result cannot overwrite a newer
                // one. The token is checked inside the filter predicate, which runs while the
                // list is filtered in the background, so a cancelled search stops partway through
                // the list.
                if (searchTask != null && searchTask.IsRunning())
                {
                    searchCancellationTokenSource.Cancel();
                }

                // Each search gets a fresh source, and the lambda below captures its token. Only
                // the latest search holds an uncancelled token, because the next call cancels this
                // source before replacing it.
                searchCancellationTokenSource = new CancellationTokenSource();
                CancellationToken ct = searchCancellationTokenSource.Token;
                searchTask = Task.Run(() =>
                   {
                       // Empty or null text skips filtering and shows the full list again.
                       if (string.IsNullOrEmpty(searchText))
                       {
                           ct.ThrowIfCancellationRequested();
                           Device.BeginInvokeOnMainThread(() =>
                           {
                               // Checked again on the main thread, because a newer search may
                               // cancel this one after the callback is queued but before it runs.
                               if (!ct.IsCancellationRequested)
                               {
                                   RefreshAnalyticCollectionAsync(null);
                               }
                           });
                           return;
                       }
                       else
                       {
                           // Matches on name or product code, ignoring case, anywhere in the text.
                           // Searching "ab" keeps a product named "Tablet" and one coded "AB12". A
                           // null name or code simply does not match.
                           var filteredCollections = unFilteredCollection.Where
                               (i =>
                               {
                                   ct.ThrowIfCancellationRequested();
                                   return i.Name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true
                                       || i.ProductCode?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true;

                               }
                               ).ToList();
                           // One more check after filtering, so a search cancelled right at the
                           // end does not queue a refresh.
                           ct.ThrowIfCancellationRequested();
                           Device.BeginInvokeOnMainThread(() =>
                           {
                               if (!ct.IsCancellationRequested)
                               {
                                   RefreshAnalyticCollectionAsync(filteredCollections);
                               }
                           });
                       }

                   }, ct);
            }
            catch (Exception exception)
            {
                // Errors raised while starting the search are reported to App Center. The
                // filtering itself runs on its own task, so its cancellation exceptions end that
                // task instead of reaching this handler.
                Crashes.TrackError(exception);
            }
        }

        private async void NextTapAction()
        {
            // With nothing selected, the tap does nothing.
            if (!Products.RawSelectedItems.Any())
            {
                return;
            }

            // Each selected item becomes one SelectedProduct. An item with no recorded
            // SelectedTime is stamped with the current time, while CalculatdSelectedTime is copied
            // as is.
            List<SelectedProduct> selectedProduct = Products.RawSelectedItems.Select
                (
                    i => new SelectedProduct
                    {
                        ProductClick = i.SelectedTime ?? DateTime.Now,
                        CalculatedProductTime = i.CalculatdSelectedTime,
                        ProductName = i.Data.Name,
                        ProductCode = i.Data.ProductCode
                    }
                ).ToList();

            // The origin decides the target. From the analytics selection, only the selection goes
            // to the sales-by-field-force screen; otherwise report addition gets the navigation
            // data as well.
            if (IsNavigatedFrom<AnalyticSelectionViewModel>())
            {
                await _navigationService.NavigateToAsync<ProductSaleByFieldForceViewModel>(selectedProduct);
            }
            else
            {
                await _navigationService.NavigateToAsync<ReportAdditionViewModel>(_navigationData, selectedProduct).ConfigureAwait(false);
            }
        }

        private void PdfTapAction(ProductWithFlags product)
        {
            // Nothing happens for a null product or a product without a PDF path. Otherwise the
            // path is turned into a URI and handed to the platform to open.
            if (product != null && product.PdfPath != null)
            {
                Device.OpenUri(new Uri(product.PdfPath));
            }
        }

        private void VideoTapAction(ProductWithFlags product)
        {

        }

        private async void ReportTapAction(ProductWithFlags product)
        {
            // Builds a single-item selection for the tapped product, stamped with the current time
            // and the time service's calculated time. It then opens report addition directly,
            // without going through the list selection.
            string productCode = product.ProductCode;
            // The product name is taken from the first item in Products with the same product
            // code.
            List<SelectedProduct> selectedProduct = new List<SelectedProduct>
            {
                new SelectedProduct{
                    ProductClick =DateTime.Now,
                    CalculatedProductTime = _timeManagementService.GetCalculatedDateTime(),
                    ProductName = Products.Where(x => x.Data.ProductCode == productCode).FirstOrDefault().Data.Name,
                    ProductCode = productCode
                }
            };
            await _navigationService.NavigateToAsync<ReportAdditionViewModel>(_navigationData, selectedProduct).ConfigureAwait(false);
        }

        private async Task InitializeProductCollection()
        {
            // The fetched list is keyed by the doctor code in the navigation data. The service
            // wraps it into selectable items for Products, and the raw list is kept for searching.
            var doctors = await _productService.GetProductsAsync(_navigationData.DoctorCode);
            var selectableProducts = await _productService.GetSelectableProductCollectionAsync(doctors);
            unFilteredCollection.AddRange(doctors);
            Products.Reset(selectableProducts);
        }

        /// <summary>
        /// Records the product code and one calculated time, stored as both click times, in the
        /// shared navigation data. It then navigates to TViewModel with that data.
        /// </summary>
        private void NavigatePage<TViewModel>(string productCode) where TViewModel : BaseViewModel
        {
            var clickedTime = _timeManagementService.GetCalculatedDateTime();
            _navigationData.ProductCode = productCode;
            _navigationData.ProductClickTime = clickedTime;
            _navigationData.CalculatedProductClickTime = clickedTime;

            _navigationService.NavigateToAsync<TViewModel>(_navigationData);
        }

        private Task RefreshAnalyticCollectionAsync(IEnumerable<ProductWithFlags> product = null)
        {
            // Null means no filter and shows the full list.
            Products.Reset(new SelectableObservableCollection<ProductWithFlags>(product ?? unFilteredCollection));
            // ItemCount is always set from the full list, filtered or not, so it gives the total
            // rather than the number shown. For example, 3 matches out of 40 products still give
            // 40.
            ItemCount = unFilteredCollection.Count;
            return Task.CompletedTask;
        }

        private bool ShouldWeAddSearchBar()
        {
            // Versions are compared as exact strings, so "5.1.1" is skipped but "5.1.2" would
            // still get the bar.
            var deviceWithoutSearchBar = new[] { "5.0", "5.1", "5.1.0", "5.1.1" };

            // For skipping Searcbar needs to add on AndroidX with material theme  https://github.com/xamarin/Xamarin.Forms/issues/11794#issuecomment-625781331 
            if (DeviceInfo.Platform == DevicePlatform.Android && deviceWithoutSearchBar.Contains(DeviceInfo.VersionString))
            {
                return false;
            }
            return true;
        }

        private void AddSearchBar()
        {
            // The view model raises a MessagingCenter message instead of touching the page;
            // whoever receives "AddSearchBar" adds the bar.
            MessagingCenter.Send(this, "AddSearchBar");
        }
    }
}
