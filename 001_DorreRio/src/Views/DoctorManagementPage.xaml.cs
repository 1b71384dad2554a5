/*
 * Each time the page appears, clears the doctor list selection and broadcasts a refresh message.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorManagementPage : ContentPage
    {
        public DoctorManagementPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            DoctorCollectionView.SelectedItem = null;
            // Only subscribers registered for this page type and message name react.
            MessagingCenter.Send(this, "RefreshCollectionList");
        }
    }
}
