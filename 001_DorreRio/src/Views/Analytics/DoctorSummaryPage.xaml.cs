/*
 * Reacts to two messages from its view model: one clears the collection view's selection, the
 * other builds a search bar whose text changes run the view model's search command.
 */
using DorreRio.ViewModels.Analytics;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorSummaryPage : ContentPage
    {
        public DoctorSummaryPage()
        {
            InitializeComponent();
            // Only messages sent by a DoctorSummaryViewModel under these exact strings reach these
            // handlers.
            MessagingCenter.Subscribe<DoctorSummaryViewModel>(this, "CollectionViewClearSelection", (sender) =>
            {

                DoctorSummaryCollectionView.SelectedItem = null;
            });
            MessagingCenter.Subscribe<DoctorSummaryViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });
        }
        public void AddSearchBar()
        {
            var searchBar = new SearchBar
            {

                Placeholder = "Search...",

            };

            // Without a DoctorSummaryViewModel binding context there is no command to wire, so no
            // search bar is added.
            var vm = BindingContext as DoctorSummaryViewModel;
            if (vm == null)
                return;

            searchBar.Behaviors.Add(new DorreRio.Behaviours.EventToCommandBehavior
            {
                EventName = "TextChanged",
                Command = vm.SearchCommand,
                EventArgsConverter = new DorreRio.Converters.SearchTextChangedConverter()
            });
            var service = DependencyService.Get<DorreRio.Dependencies.IAppVersion>();
            // The bar gets a fixed height of 50 only when this check for Android version 7 passes.
            if (service.CheckOSVersion(7, Helpers.OSType.Android))
            {
                searchBar.HeightRequest = 50;
            }
            SearchBarContainer.Children.Add(searchBar);
        }
    }
}
