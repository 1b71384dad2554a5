/*
 * Reacts to messages from UnvisitedViewModel: one adds a search bar whose text changes run the
 * view model's SearchCommand, the other clears the doctor list's selection.
 */
using System;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnvisitedPage : ContentPage
    {
        public UnvisitedPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<UnvisitedViewModel>(this, "AddSearchBar", src =>
            {
                AddSearchBar();
            });

            MessagingCenter.Subscribe<UnvisitedViewModel>(this, "CollectionViewClearSelection", sender =>
            {
                // Clearing the selection means tapping the same item again raises a new selection
                // change.
                UnvisitedDoctorCollectionView.SelectedItem = null;
            });
        }

        /// <summary>
        /// A new SearchBar is created on each call, so every "AddSearchBar" message adds another
        /// bar to the container.
        /// </summary>
        public void AddSearchBar()
        {
            var searchBar = new SearchBar { Placeholder = "Search..." };
            // Without an UnvisitedViewModel there is no SearchCommand to bind, so nothing is
            // added.
            if (!(this.BindingContext is UnvisitedViewModel viewModel))
            {
                return;
            }
            searchBar.Behaviors.Add(new Behaviours.EventToCommandBehavior()
            {
                EventName = "TextChanged",
                Command = viewModel.SearchCommand,
                EventArgsConverter = new Converters.SearchTextChangedConverter()
            });
            if (DependencyService.Get<Dependencies.IAppVersion>().CheckOSVersion(7, Helpers.OSType.Android))
                searchBar.HeightRequest = 50;
            SearchBarContainer.Children.Add(searchBar);
        }
    }
}
