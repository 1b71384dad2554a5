/*
 * Builds the page from its compiled XAML and clears the collection view's selection each time the
 * page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticsFieldForceAttendance : ContentPage
    {
        public AnalyticsFieldForceAttendance()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Clearing the selection means tapping the same item again on return counts as a new
            // selection change.
            FieldForceCollectionView.SelectedItem = null;
        }
    }
}
