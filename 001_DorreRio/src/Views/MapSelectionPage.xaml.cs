/*
 * Page whose list selection is reset to none whenever a MapSelectionViewModel sends the
 * "CollectionViewClearSelection" message.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapSelectionPage : ContentPage
    {
        public MapSelectionPage()
        {
            // Runs before subscribing because it creates MapNavigationItemCollectionView, which
            // the callback below sets.
            InitializeComponent();

            MessagingCenter.Subscribe<MapSelectionViewModel>(this, "CollectionViewClearSelection", (sender) =>
            {
                MapNavigationItemCollectionView.SelectedItem = null;
            });
        }
    }
}
