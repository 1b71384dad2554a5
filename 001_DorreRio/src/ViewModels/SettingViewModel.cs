/*
 * Builds the settings menu and opens the page behind the entry the user taps. The constructor
 * fills SettingsList once from a fixed list of two entries and keeps only those whose IsActive
 * flag, read from the session configuration, is true. Configuration changes made after
 * construction do not alter the list. Selecting an entry sends "CollectionViewClearSelection" and
 * then asks the navigation service to open the entry's target view model types, passing on the
 * PageNavigationDetails received at construction.
 */
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.ViewModels.Setting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class SettingViewModel : BaseViewModel
    {
        private ICommand selectionChangedCommand;
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly ISessionService _sessionService;
        public ICommand SelectionChangedCommand
        {
            // The command is typed to SettingNavigationItem, so the bound selection arrives
            // directly as the parameter.
            get { return selectionChangedCommand ??= new Command<SettingNavigationItem>(SelectionChangedAction); }
        }

        public ObservableCollectionFast<SettingNavigationItem> SettingsList { get; } = new ObservableCollectionFast<SettingNavigationItem>();

        public SettingViewModel(PageNavigationDetails pageNavigationDetails, INavigationService navigationService, ISessionService sessionService) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _sessionService = sessionService;
            Title = "Settings";
            UpdateSettingsList();
        }

        private async void SelectionChangedAction(SettingNavigationItem settingNavigationItem)
        {
            // A null selection is ignored, so clearing the selection never triggers navigation.
            if (settingNavigationItem == null)
            {
                return;
            }

            MessagingCenter.Send(this, "CollectionViewClearSelection");
            // ConfigureAwait(false) lets the continuation run off the UI thread. This is harmless
            // here because nothing follows the await.
            await _navigationService.NavigateToNextViewModelAsync(this, settingNavigationItem.ViewModelNavigateTo, _pageNavigationDetails).ConfigureAwait(false);
        }

        private void UpdateSettingsList()
        {
            // Each entry's IsActive is copied from configuration when the list is built. It is not
            // re-read later.
            var settingNavigationItems = new List<SettingNavigationItem>
            {
                new SettingNavigationItem
                {
                    Icon = "\xF021",
                    FontFamily = "FAS",
                    Title = "Synchronization",
                    ViewModelNavigateTo = new Collection<Type>{ typeof(SettingSynchronizationViewModel) },
                    IsActive = _sessionService.Configuration.IsSyncEnabled
                },
                new SettingNavigationItem
                {
                    Icon = "\xF13E",
                    FontFamily = "FAS",
                    Title = "Change Password",
                    ViewModelNavigateTo = new Collection<Type>{ typeof(SettingPasswordChangeViewModel) },
                    IsActive = _sessionService.Configuration.IsPasswordEnabled
                }
            };

            // Reset replaces the whole contents with the active entries. With both flags false the
            // menu is empty, and with only the password flag true it holds just "Change Password".
            SettingsList.Reset(settingNavigationItems.Where(i => i.IsActive));
        }
    }
}
