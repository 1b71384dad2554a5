/*
 * Code-behind for a Xamarin.Forms page whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorAdditionPage : ContentPage
    {
        public DoctorAdditionPage()
        {
            // Builds the XAML-declared controls; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
