/*
 * Feeds the home screen's grid of coloured menu tiles. InitializeAsync builds the tiles on the
 * main thread from the navigation repository's full menu list. It then subscribes to
 * SessionService's "AppConfigurationChanged" message, so later configuration changes refresh the
 * same tiles in place by Id. A tapped tile either runs its own OnClicked callback or navigates
 * through the navigation service using its Route and target view model. Tile colours come from a
 * fixed palette that repeats once the menu outgrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services.General;
using DorreRio.Views;

namespace DorreRio.ViewModels
{
    public class AppShellMainPageViewModel : BaseViewModel
    {
        private bool isLoading = true;
        private ICommand boxMenuClickedCommand;
        /// <summary>
        /// Palette of 12 tile colours, handed out in menu order by GetBoxItems and restarted from
        /// the first entry when exhausted.
        /// </summary>
        private readonly Color[] boxColor =
        {
            Color.FromHex("#CD5C5C"), Color.FromHex("#1E90FF"), Color.FromHex("#9370DB"),
            Color.FromHex("#4169E1"), Color.FromHex("#9ACD32"), Color.FromHex("#CD5C5C"),
            Color.FromHex("#008080"), Color.FromHex("#FF5722"), Color.FromHex("#66CDAA"),
            Color.FromHex("#A0522D"), Color.FromHex("#1E90FF"), Color.FromHex("#CD5C5C"),
        };

        private readonly INavigationRepository _navigationRepository;

        public bool IsLoading { get => isLoading; set => SetProperty(ref isLoading, value); }
        
        public ICommand BoxMenuClickedCommand => boxMenuClickedCommand ?? (boxMenuClickedCommand = new Command<BoxMenuItem>(BoxMenuClickedAction));

        public ObservableCollectionFast<BoxMenuItem> BoxMenuItem { get; } = new ObservableCollectionFast<BoxMenuItem>();
        
        public string AppVersion { get; } = AppInfo.VersionString;
        
        /// <summary>
        /// The year is read once, when the view model is constructed.
        /// </summary>
        public string CopyrightText { get; } = $"Copyrights © 2002 - {DateTime.Now.Year} - Example Software Ltd. all rights reserved";
        
        public AppShellMainPageViewModel(INavigationService navigationService, INavigationRepository navigationRepository) : base(navigationService)
        {
            _navigationRepository = navigationRepository;
            Title = "Home";
        }

        public override Task InitializeAsync()
        {
            // The tiles are added through BeginInvokeOnMainThread, so they are queued for the UI
            // thread rather than present when this method returns.
            InitializeBoxItems();
            IsLoading = false;
            InitializeMessagingCenter();
            return Task.CompletedTask;
        }

        public override void OnAppearing()
        {
        }

        public override void OnDisappearing()
        {
        }
        
        /// <summary>
        /// An OnClicked callback takes precedence; Route and ViewModelNavigateTo are only used when
        /// it is null. ConfigureAwait(true) keeps the rest on the captured UI context.
        /// </summary>
        private async void BoxMenuClickedAction(BoxMenuItem boxItem)
        {
            if (boxItem.OnClicked != null)
            {
                boxItem.OnClicked();
            }
            else
            {
                var pageNavigationDetails = new PageNavigationDetails { Route = boxItem.Route, ViewModelNavigateTo = boxItem.ViewModelNavigateTo };
                await _navigationService.NavigateToNextViewModelAsync<AppShellMainPageViewModel>(this, boxItem.ViewModelNavigateTo, pageNavigationDetails).ConfigureAwait(true);
            }

        }

        private void InitializeMessagingCenter()
        {
            // Subscribed with this instance as subscriber; each AppConfigurationChanged message
            // from a SessionService rebuilds the tile data and merges it into the shown tiles.
            MessagingCenter.Subscribe<SessionService>(this, "AppConfigurationChanged", sender =>
            {
                UpdateBoxItems();
            });
        }
        
        private void InitializeBoxItems()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var items = GetBoxItems();
                    BoxMenuItem.AddRange(items);
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void UpdateBoxItems()
        {
            // Each rebuilt tile replaces the shown tile with the same Id; the per-item calls pass
            // false, and one parameterless Update call follows them.
            GetBoxItems().ForEach(boxItem =>
            {
                BoxMenuItem.Update(boxItem, oldBoxItem => oldBoxItem.Id == boxItem.Id, false);
            });
            BoxMenuItem.Update();
        }
        
        private List<BoxMenuItem> GetBoxItems()
        {
            var navigationItems = _navigationRepository.GetAllMenuItems();
            var count = 0;
            // The counter lives in the closure, and ToList runs the projection at once, in order.
            // With 14 menu items, items 0 to 11 take colours 0 to 11, the 13th resets count to 0
            // and takes colour 0, and the 14th takes colour 1.
            return navigationItems.Select(x =>
            {
                if (count == boxColor.Length)
                {
                    count = 0;
                }

                return new BoxMenuItem
                {
                    Id = x.Id,
                    Title = x.Title,
                    Image = x.Image,
                    Icon = x.Icon,
                    FontFamily = x.FontFamily,
                    Route = x.Route,
                    ImageForDark = x.ImageForDark,
                    BackgroundColor = boxColor[count++],
                    ViewModelNavigateTo = x.ViewModelNavigateTo,
                    OnClicked = x.OnClicked,
                    IsActive = x.IsActive
                };
            }).ToList();
        }

    }
}
