/*
 * Code-behind page that builds its XAML layout when constructed and clears its collection view's
 * selection each time the page appears.
 */
using DorreRio.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateSelectionPage : ContentPage
    {
      
        public DateSelectionPage()
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            // Clearing the selection lets the same item be selected again after returning to this
            // page.
            DateListCollectionView.SelectedItem = null;
        }

    }
}
