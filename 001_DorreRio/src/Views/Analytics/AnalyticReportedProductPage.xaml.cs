/*
 * Content page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticReportedProductPage : ContentPage
    {
        public AnalyticReportedProductPage()
        {
            // Builds the controls declared in the XAML; nothing appears without this call.
            InitializeComponent();
        }
    }
}
