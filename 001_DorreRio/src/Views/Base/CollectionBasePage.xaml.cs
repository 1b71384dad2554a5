/*
 * A Xamarin.Forms base page that wraps a CollectionView with header and footer slots and an
 * optional search bar. Setting ShowSearch to true creates the search bar through the
 * property-changed callback. When the view model is initialized, the bar's TextChanged event is
 * wired to that view model's SearchCommand. ShowSearch therefore has to be set before
 * OnViewModelInitializedAsync runs, or no command is attached. The selection is cleared every time
 * the page appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.Behaviours;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.ViewModels;
using DorreRio.Converters;

namespace DorreRio.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionBasePage : BasePage
    {
        /// <summary>
        /// Stays null until ShowSearch changes to true, which is why the wiring below uses the
        /// null-conditional operator.
        /// </summary>
        Xamarin.Forms.SearchBar searchBar;

        /// <summary>
        /// Defaults to false, and the callback runs only when the value changes, so setting it back
        /// to false leaves an existing bar in place.
        /// </summary>
        public static readonly BindableProperty ShowSearchProperty = 
            BindableProperty.Create("ShowSearch", typeof(bool), typeof(CollectionBasePage),false,BindingMode.OneWay, null, OnShowSearchChanged);

        public bool ShowSearch {
            get => (bool)GetValue(ShowSearchProperty);
            set => SetValue(ShowSearchProperty, value);
        }

        public Xamarin.Forms.CollectionView BaseCollectionViewControl {
            get => this.CollectionBaseCollectionView;
        }
        public DataTemplate BaseCollectionViewItemTemplate
        {
            get => this.CollectionBaseCollectionView.ItemTemplate;
            set => this.CollectionBaseCollectionView.ItemTemplate = value;
        }
        /// <summary>
        /// Adding views to these lists adds them straight to the HeaderContent and FooterContent
        /// layouts.
        /// </summary>
        public System.Collections.Generic.IList<View> Header => this.HeaderContent.Children;
        public System.Collections.Generic.IList<View> Footer => this.FooterContent.Children;

        public CollectionBasePage()
        {
            InitializeComponent();
        }

        public override void OnViewModelInitializedAsync()
        {
            try
            {
                if (BindingContext is BaseViewModel viewModel)
                {
                    if (this.ShowSearch)
                    {
                        this.searchBar?.Behaviors.Add(new EventToCommandBehavior
                        {
                            EventName = nameof(this.searchBar.TextChanged),
                            Command = viewModel.SearchCommand,
                            EventArgsConverter = new SearchTextChangedConverter()
                        });
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the selection lets the same item be selected again after returning to this
            // page.
            this.CollectionBaseCollectionView.SelectedItem = null;
        }

        void AddSearchBar()
        {
            this.searchBar = new SearchBar { Placeholder = "Search..." };
            // The height is fixed at 50 only when CheckOSVersion(7, Android) returns true.
            if(DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android))
            {
                this.searchBar.HeightRequest = 50;
            }
            this.SearchBarContainer.Children.Add(this.searchBar);
        }

        void ChangeCollectionItemSource(bool isGroupCollection) {
            // Subscribers to this message receive the page as the sender and the flag as the
            // argument.
            MessagingCenter.Send(this, "KeyPerformanceValueSelected", isGroupCollection);
        }

        static void OnShowSearchChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bindable is CollectionBasePage customView) == false)
            {
                return;
            }
            if ((bool)newValue)
            {
                customView.AddSearchBar();
            }
        }
    }
}
