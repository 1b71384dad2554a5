/*
 * Adds a search bar to the page when the view model asks for one, and clears the list selection
 * each time the page appears. The constructor subscribes to the view model's "AddSearchBar"
 * message, and AddSearchBar builds the bar and wires its text changes to the view model's search
 * command.
 */
using System;
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.Helpers.Fonts;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExceptionSelectionPage : ContentPage
    {
        public ExceptionSelectionPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<ExceptionSelectionViewModel>(
                this, "AddSearchBar", src => { AddSearchBar(); }
            );
        }
        public void AddSearchBar()
        {
            var searchBar = new SearchBar
            {
                Placeholder = "Search..."
            };

            // The search command comes from this view model, so with any other binding context no
            // bar is added.
            if (!(BindingContext is ExceptionSelectionViewModel vm))
                return;

            // Each TextChanged event runs SearchCommand with the converted event arguments.
            var trigger = new EventToCommandBehavior()
            {
                EventName = "TextChanged",
                Command = vm.SearchCommand,
                EventArgsConverter = new SearchTextChangedConverter(),
            };

            searchBar.Behaviors.Add(trigger);

            if (DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android)) 
            {
                searchBar.HeightRequest = 50;
            }

            SearchBarContainer.Children.Add(searchBar);
        }
        protected override void OnAppearing()
        {
            // Clearing the selection lets the same item be chosen again after returning to the
            // page.
            ExceptionCollectionView.SelectedItem = null;
        }
    }
}
