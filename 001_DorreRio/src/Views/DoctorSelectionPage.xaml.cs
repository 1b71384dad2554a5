/*
 * Builds this page's search bar on request: a "AddSearchBar" message from a
 * DoctorSelectionViewModel creates a SearchBar whose TextChanged events reach the view model's
 * SearchCommand through a converter.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorSelectionPage : ContentPage
    {
        public DoctorSelectionPage()
        {
            InitializeComponent();
            // Each such message adds another search bar to the container.
            MessagingCenter.Subscribe<DoctorSelectionViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });
        }
        public void AddSearchBar()
        {
            var _searchbar = new SearchBar
            {
                Placeholder = "Search...",
            };
            var vm = BindingContext as DoctorSelectionViewModel;
            // With no DoctorSelectionViewModel as BindingContext, no bar is added.
            if (vm == null) return;
            _searchbar.Behaviors.Add(new EventToCommandBehavior
            {
                EventName = "TextChanged",
                Command = vm.SearchCommand,
                EventArgsConverter = new SearchTextChangedConverter()
            });
            SearchBarContainer.Children.Add(_searchbar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection lets the same doctor be chosen again after returning.
            DoctorCollectionView.SelectedItem = null;
        }
    }
}
