/*
 * Drives the shell's side menu and the app's background startup work. The constructor fills the
 * user's name and email from the session and subscribes to session messages, so a configuration
 * change re-sends the menu and a user change refreshes the header fields. InitializeAsync builds
 * the menu from the repository's active items and broadcasts it as "MenuInitialized". It then
 * starts background data sync, location tracking, notifications and interval synchronization, in
 * that order. Each menu entry carries the shared MenuItemClickedCommand with its NavigationItem as
 * parameter, which routes taps back into this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Repositories;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.Views;
using DorreRio.Services.General;
using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        private string userDisplayName;
        private string emailAddress;
        private ICommand menuItemClickedCommand;

        private readonly IDialogService _dialogService;
        private readonly ISessionService _sessionService;
        private readonly INavigationRepository _navigationRepository;
        private readonly ISynchronizationService _synchronizationService;

        public string UserDisplayName { get => userDisplayName; set => SetProperty(ref userDisplayName, value); }
        
        public string EmailAddress { get => emailAddress; set => SetProperty(ref emailAddress, value); }
        
        public ICommand MenuItemClickedCommand => menuItemClickedCommand ?? (menuItemClickedCommand = new Command<NavigationItem>(MenuItemClickedAction));

        public AppShellViewModel(INavigationService navigationService, IDialogService dialogService, ISessionService sessionService,
            INavigationRepository navigationRepository, ISynchronizationService synchronizationService)
            : base(navigationService)
        {
            _dialogService = dialogService;
            _sessionService = sessionService;
            _navigationRepository = navigationRepository;
            _synchronizationService = synchronizationService;

            // Null-conditional reads leave both fields null when no user is signed in; the
            // UserDataChanged handler uses "Unknown" instead.
            EmailAddress = _sessionService.CurrentUser?.EmailAddress;
            UserDisplayName = _sessionService.CurrentUser?.Username;
            InitializeMessagingCenter();
        }

        [Obsolete]
        public override async Task InitializeAsync()
        {
            // The menu step completes synchronously. After the one-second delay,
            // ConfigureAwait(false) lets the remaining steps run off the UI thread.
            await InitializeMenuItemsAsync().ConfigureAwait(false);
            await Task.Delay(1000).ConfigureAwait(false);
            // Background sync and location tracking are started without awaiting, so
            // InitializeAsync continues at once and does not observe their exceptions; only the
            // interval synchronization at the end is awaited.
            InitializedBackgroundDataSyncAsync().ConfigureAwait(false);
            IntializeBackgroundLocationTrackingAsync();
            AppContainer.Resolve<AppNotificationServices>().RunNotificationService();
            await InitializeSynchronizationService().ConfigureAwait(false);
        }

        private async void MenuItemClickedAction(NavigationItem navigationItem)
        {
            // As the home tiles do: an item with its own OnClicked runs it, the others navigate
            // with their Route and chain.
            if (navigationItem.OnClicked != null)
            {
                navigationItem.OnClicked();
                return;
            }
            var pageNavigationDetails = new PageNavigationDetails { Route = navigationItem.Route, ViewModelNavigateTo = navigationItem.ViewModelNavigateTo };
            await _navigationService.NavigateToNextViewModelAsync<AppShellViewModel>(this, navigationItem.ViewModelNavigateTo, pageNavigationDetails).ConfigureAwait(false);
        }
        
        private void InitializeMessagingCenter()
        {
            MessagingCenter.Subscribe<SessionService>(this, "AppConfigurationChanged", (viewModel) =>
            {
                InitializeMenuItemsAsync();
            });
            // The handler re-reads CurrentUser from the session rather than using the user passed
            // with the message.
            MessagingCenter.Subscribe<SessionService, UserDto>(this, "UserDataChanged", (viewModel, user) =>
            {
                EmailAddress = _sessionService.CurrentUser?.EmailAddress ?? "Unknown";
                UserDisplayName = _sessionService.CurrentUser?.Username ?? "Unknown";
              
            });
        }
        
        private Task InitializeMenuItemsAsync()
        {
            // Only active items become side-menu entries, whereas the home tiles are built from
            // all items.
            var navigationItems = _navigationRepository.GetActiveMenuItems();
            var menuItems = GetMenuItems(navigationItems);
            SendMenuItemsUpdateMessage(menuItems);
            return Task.CompletedTask;
        }

        [Obsolete]
        private async Task IntializeBackgroundLocationTrackingAsync()
        {
            if (!_sessionService.Configuration.IsGeoLocationEnabled)
            {
                return;
            }

            var isLocationTrackingStated = await GeoLocationHelper.Instance.StartRecording().ConfigureAwait(false);
            // A failed start is not thrown. It is reported to App Center as a handled
            // TaskCanceledException, tagged with whether the device's location setting is on, so
            // Sensor_Status is "True" or "False".
            if (!isLocationTrackingStated)
            {
                var isLocationEnabled = GeoLocationHelper.Instance.IsLocationEnabled();

                var properties = new Dictionary<string, string>
                {
                    { "Sensor_Status", isLocationEnabled.ToString() },
                };

                Crashes.TrackError(new TaskCanceledException("GeoLocation async failed"), properties);
            }
        }

        [Obsolete]
        private async Task InitializedBackgroundDataSyncAsync()
        {
            await SyncAppService.Instance.StartSynchronizing().ConfigureAwait(false);
        }
        
        private void SendMenuItemsUpdateMessage(IEnumerable<MenuItem> menuItems) => 
            MessagingCenter.Send(this, "MenuInitialized", menuItems);
        
        /// <summary>
        /// The projection is lazy, so the MenuItem objects are created when a message receiver
        /// enumerates the sequence, and again on each enumeration. The icon is a font glyph whose
        /// colour requires a Color resource named PrimaryColor in the application resources.
        /// </summary>
        private IEnumerable<MenuItem> GetMenuItems(IEnumerable<NavigationItem> navigationItems) => 
            navigationItems.Select(x => new MenuItem
            {
                Text = x.Title,
                IconImageSource = new FontImageSource
                {
                    FontFamily = x.FontFamily,
                    Glyph = x.Icon,
                    Color = (Color) Application.Current.Resources["PrimaryColor"]
                },
                Command = MenuItemClickedCommand,
                CommandParameter = x,
            });

        private async Task InitializeSynchronizationService()
        {
            // Awaited as the last startup step, so InitializeAsync completes only when this call's
            // task does.
            await _synchronizationService.RunIntervalSynchronizationAsync();
        }
    }
}
