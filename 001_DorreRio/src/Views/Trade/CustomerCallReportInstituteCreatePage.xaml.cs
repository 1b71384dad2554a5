/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerCallReportInstituteCreatePage : ContentPage
    {
        public CustomerCallReportInstituteCreatePage()
        {
            // Builds the XAML-defined controls; fields for named XAML elements are null before
            // this call.
            InitializeComponent();
        }
    }
}
