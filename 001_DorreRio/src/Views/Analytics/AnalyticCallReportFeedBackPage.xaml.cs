/*
 * Code-behind for a page whose XAML is compiled at build time; the constructor loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticCallReportFeedBackPage : ContentPage
    {
        public AnalyticCallReportFeedBackPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
