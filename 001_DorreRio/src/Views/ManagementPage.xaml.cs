/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and clears the list selection
 * whenever it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagementPage : ContentPage
    {
        public ManagementPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so no item stays selected when the page is shown again.
            ManagementCollectionView.SelectedItem = null;
        }
    }
}
