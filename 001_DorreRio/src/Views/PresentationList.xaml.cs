/*
 * Lists presentation types for one product; picking an entry builds that entry's target page by
 * reflection, hands it the same navigation data and product name, pushes it, and clears the
 * selection.
 */
using DorreRio.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PresentationList : ContentPage
    {
        readonly NavigationData navigationData;
        readonly string productName;

        public PresentationList(Tuple<NavigationData, string> navigation)
        {
            InitializeComponent();

            navigationData = navigation.Item1;
            productName = navigation.Item2;

            PresentationItemsListView.ItemSelected += ListView_ItemSelected;

        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as PresentationType;
            if (item == null) return;

            // The target type needs a public constructor taking Tuple<NavigationData, string>, or
            // CreateInstance throws.
            var page = (Page)Activator.CreateInstance(item.TargetType, new Tuple<NavigationData, string>(navigationData, productName));
            page.Title = productName;

            Navigation.PushAsync(page);

            // Clearing raises ItemSelected again with null, which the null check above ignores,
            // and lets the same entry be picked again.
            PresentationItemsListView.SelectedItem = null;
        }
    }
}
