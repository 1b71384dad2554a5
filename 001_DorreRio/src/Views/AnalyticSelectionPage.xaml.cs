/*
 * Clears the page's collection view selection whenever an AnalyticSelectionViewModel sends the
 * "CollectionViewClearSelection" message.
 */
using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticSelectionPage : ContentPage
    {
        public AnalyticSelectionPage()
        {
            // This builds the XAML elements, including AnalyticSelectionCollectionView, which the
            // handler below uses.
            InitializeComponent();

            // Listen to clear selection Message Center
            MessagingCenter.Subscribe<AnalyticSelectionViewModel>(this, "CollectionViewClearSelection", (sender) =>
            {
                // A null SelectedItem leaves no item selected.
                this.AnalyticSelectionCollectionView.SelectedItem = null;
            });
        }
    }
}
