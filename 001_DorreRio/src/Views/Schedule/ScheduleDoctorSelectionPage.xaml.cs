/*
 * Builds a doctor selection page that reacts to two messages from its view model: one clears the
 * doctor list's selection, the other adds a search bar at runtime. The search bar sends each text
 * change, turned by SearchTextChangedConverter, to the view model's SearchCommand.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.ViewModels.Schedule;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleDoctorSelectionPage : ContentPage
    {
        public ScheduleDoctorSelectionPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<ScheduleDoctorSelectionViewModel>(this, "CollectionViewClearSelection", (source) =>
            {
                DoctorsCollectionView.SelectedItem = null;
            });

            MessagingCenter.Subscribe<ScheduleDoctorSelectionViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });

        }

        
        public void AddSearchBar()
        {
            var searchBar = new SearchBar
            {
                Placeholder = "Search..."
            };

            // The command comes from the view model, so if BindingContext is any other type the
            // method adds no search bar at all.
            if (BindingContext is not ScheduleDoctorSelectionViewModel doc)
            {
                return;
            }

            searchBar.Behaviors.Add(new EventToCommandBehavior
            {
                EventName = "TextChanged",
                Command = doc.SearchCommand,
                EventArgsConverter = new SearchTextChangedConverter(),
            });

            // The fixed height is set only when CheckOSVersion(7, Android) returns true.
            if (DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android))
            {
                searchBar.HeightRequest = 50;
            }

            // Each call appends a new bar, and this code never removes an earlier one.
            SearchBarContainer.Children.Add(searchBar);
        }
    }
}
