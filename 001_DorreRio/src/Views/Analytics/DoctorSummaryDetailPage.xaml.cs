/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML; it adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorSummaryDetailPage : ContentPage
    {
        public DoctorSummaryDetailPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
