/*
 * Code-behind for a content page whose XAML is compiled at build time; its constructor only loads
 * that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallReportFeedbackCreatePage : ContentPage
    {
        public CallReportFeedbackCreatePage()
        {
            // Builds the XAML-declared controls, so named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
