/*
 * Code-behind for a Xamarin.Forms page whose content comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticReportedDoctorDetailPage : ContentPage
    {
        public AnalyticReportedDoctorDetailPage()
        {
            // Builds the XAML-defined content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
