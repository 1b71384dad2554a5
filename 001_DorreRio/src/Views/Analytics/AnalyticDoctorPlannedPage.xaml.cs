/*
 * Hosts a collection view and a container into which a search bar is added when the view model
 * sends "AddSearchBar" through MessagingCenter. The bar's text changes are routed to the view
 * model's SearchCommand. While the page is visible, the view model can also message the page to
 * clear the collection view's selection.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.ViewModels.Analytics;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticDoctorPlannedPage : ContentPage
    {
        public AnalyticDoctorPlannedPage()
        {
            InitializeComponent();
            // This subscription lasts for the page's lifetime, and each message builds and adds
            // another search bar.
            MessagingCenter.Subscribe<AnalyticDoctorPlannedViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });
        }

        public void AddSearchBar()
        {
            SearchBar searchBar = new SearchBar
            {
                Placeholder = "Search...",
            };

            // Without this view model as binding context there is no command to bind, so the new
            // bar is dropped and nothing is added.
            if(!(this.BindingContext is AnalyticDoctorPlannedViewModel vm))
            {
                return;
            }

            // Each TextChanged event runs SearchCommand, with the converter turning the event args
            // into the command parameter.
            searchBar.Behaviors.Add(new EventToCommandBehavior
            {
                EventName = "TextChanged",
                Command = vm.SearchCommand,
                EventArgsConverter = new SearchTextChangedConverter()
            });

            // The height is set only when this version check for Android 7 passes; otherwise the
            // platform default applies.
            if (DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android))
                searchBar.HeightRequest = 50;

            SearchBarContainer.Children.Add(searchBar);
        }


        protected override void OnAppearing()
        {
            // The page subscribes here and unsubscribes in OnDisappearing, so selection is cleared
            // only while the page is shown.
            MessagingCenter.Subscribe<AnalyticDoctorPlannedViewModel>(this, "CollectionViewClearSelection", (sender) =>
            {
                AnalyticDoctorPlannedCollectionView.SelectedItem = null;
            });
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<AnalyticDoctorPlannedViewModel>(this, "CollectionViewClearSelection");
        }
    }
}
