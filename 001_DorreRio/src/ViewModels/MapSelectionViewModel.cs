/*
 * Builds the menu of map modes and starts the chosen one. Each entry carries an identifier and an
 * ordered list of view model types to visit. The selection handler copies both into the
 * PageNavigationDetails object and asks the navigation service to move on from this view model
 * along that list. MapViewViewModel later reads the identifier to decide what to plot, so the
 * "fieldforce" and "reportinglog" strings must match between the two.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class MapSelectionViewModel : BaseViewModel
    {
        public ObservableCollectionFast<MapNavigationItemDto> MapNavigationItemCollection { get; }
            = new ObservableCollectionFast<MapNavigationItemDto>();

        private System.Windows.Input.ICommand selectionChangedCommand;
        [Obsolete]
        public System.Windows.Input.ICommand SelectionChangedCommand => selectionChangedCommand ??
            (selectionChangedCommand = new Command<MapNavigationItemDto>(SelectionChangedAction));

        private readonly PageNavigationDetails _pageNavDetails;
        private readonly ISessionService _sessionService;

        public MapSelectionViewModel(
            PageNavigationDetails pageNavDetails,
            INavigationService navigationService,
            ISessionService sessionService) : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _sessionService = sessionService;
            Title = "Select...";
        }

        public override Task InitializeAsync()
        {
            InitializeMapSelectionCollection();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Triggers when an item is tapped by user
        /// </summary>
        /// <param name="mapNavigationItem">Menu item tapped by user</param>
        [Obsolete]
        private async void SelectionChangedAction(MapNavigationItemDto mapNavigationItem)
        {
            if (mapNavigationItem == null)
                return;

            // The view is told to clear its selection before navigation starts.
            MessagingCenter.Send<MapSelectionViewModel>(this, "CollectionViewClearSelection");

            // The same PageNavigationDetails object is handed to the navigation call, so the later
            // pages in the chain read the identifier and type list written here.
            _pageNavDetails.ViewModelNavigateTo = mapNavigationItem.ViewModelNavigateTo;
            _pageNavDetails.ViewModelIdentifier = mapNavigationItem.TargetPageIdentifier;

            await _navigationService.NavigateToNextViewModelAsync<MapSelectionViewModel>(this,
                    mapNavigationItem.ViewModelNavigateTo,
                    _pageNavDetails)
                .ConfigureAwait(false);
        }


        private void InitializeMapSelectionCollection()
        {
            // "Field Force" goes straight to the map. "Reporting Log" first passes through
            // field-force selection and date selection, in that order, before reaching the map.
            var menuCollection = new List<MapNavigationItemDto>
            {
                new MapNavigationItemDto
                {
                    Title = "Field Force",
                    FontFamily = "FAS",
                    Icon = "\uF3C5",
                    TargetPageIdentifier = "fieldforce",
                    ViewModelNavigateTo = new Collection<Type>{ typeof(MapViewViewModel) },
                    IsActive = _sessionService.Configuration.IsMapFieldforceEnabled
                },
                new MapNavigationItemDto
                {
                    Title = "Reporting Log",
                    FontFamily = "FAS",
                    Icon = "\uF21D",
                    TargetPageIdentifier = "reportinglog",
					ViewModelNavigateTo = new Collection<Type>{ typeof(FieldForceSelectionViewModel), typeof(Analytics.DateSelectionViewModel), typeof(MapViewViewModel) },
					IsActive = _sessionService.Configuration.IsMapFieldforceEnabled
                },
            };

            // Only active entries are shown. Both entries depend on the same field-force map
            // setting, so they appear or disappear together.
            this.MapNavigationItemCollection.Reset(
                menuCollection.Where(i => i.IsActive));
        }
    }
}
