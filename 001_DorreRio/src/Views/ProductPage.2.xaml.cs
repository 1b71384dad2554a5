using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.ViewModels;
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPage : ContentPage
    {
        public ProductPage()
        {
            InitializeComponent();

            // Every "AddSearchBar" message from any ProductViewModel appends another search bar,
            // so two messages give two bars.
            MessagingCenter.Subscribe<ProductViewModel>(this, "AddSearchBar", (src) =>
            {
                AddSearchBar();
            });

        }

        public void AddSearchBar()
        {
            SearchBar searchBar = new SearchBar { Placeholder = "Search..." };
            var boundPage = BindingContext as ProductViewModel;
            // The bar is added only when BindingContext is already a ProductViewModel, because it
            // needs that SearchCommand.
            if (boundPage == null) return;

            searchBar.Behaviors.Add(new EventToCommandBehavior
            {
                EventName = "TextChanged",   // the event on the bound object
                Command = boundPage.SearchCommand, // your Command bound to a ViewModel
                EventArgsConverter = new SearchTextChangedConverter()
            });

            // HeightRequest of 50 is set only when this version check returns true.
            bool isIOS7 = DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android);
            if (isIOS7)
                searchBar.HeightRequest = 50;

            SearchBarContainer.Children.Add(searchBar);
        }        
        void ListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets a tap on the same row count as a new selection.
            ProductItemsListView.SelectedItem = null;
        }
    }
}
