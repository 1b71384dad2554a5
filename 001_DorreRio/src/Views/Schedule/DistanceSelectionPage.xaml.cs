/*
 * Adds a search bar to the page whenever the view model sends the "AddSearchBar" message. Its text
 * changes are turned into calls to the view model's search command, and it is placed in
 * SearchBarContainer.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.ViewModels.Schedule;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DistanceSelectionPage : ContentPage
    {
        public DistanceSelectionPage()
        {
            InitializeComponent();

            // Each message received while the binding context is a DistanceSelectionViewModel
            // appends a new search bar.
            MessagingCenter.Subscribe<DistanceSelectionViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });
        }

        public void AddSearchBar()
        {
            var searchbar = new SearchBar()
            { 
                Placeholder = "Search..."
            };

            // Without this view model there is no search command to bind, so nothing is added.
            if (this.BindingContext is not DistanceSelectionViewModel vm)
            {
                return;
            }

            searchbar.Behaviors.Add(new EventToCommandBehavior()
            {
                EventName = "TextChanged",
                Command = vm.SearchCommand,
                EventArgsConverter = new SearchTextChangedConverter()
            });

            var service = DependencyService.Get<IAppVersion>();

            if (service.CheckOSVersion(7, OSType.Android))
            {
                searchbar.HeightRequest = 50;
            }

            SearchBarContainer.Children.Add(searchbar);
        }
    }
}
