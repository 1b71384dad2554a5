/*
 * Loads the page's compiled XAML and clears the list selection each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldForceSelectionPage : ContentPage
    {
        public FieldForceSelectionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Clearing the selection lets an item that was chosen before be selected again when
            // the page returns.
            FieldForceCollectionView.SelectedItem = null;
        }
    }
}
