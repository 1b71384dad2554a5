/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerCallReportCreatePage : ContentPage
    {
        public CustomerCallReportCreatePage()
        {
            // Builds the XAML controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
