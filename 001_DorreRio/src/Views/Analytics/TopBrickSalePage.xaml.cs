/*
 * Shows a compiled XAML page whose web view runs script strings that a TopBrickSaleViewModel sends
 * through MessagingCenter.
 */
using DorreRio.ViewModels.Analytics;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBrickSalePage : ContentPage
    {
        public TopBrickSalePage()
        {
            InitializeComponent();
            // This follows InitializeComponent so that myWebView exists before any message can
            // reach the handler.
            MessagingCenter.Subscribe<TopBrickSaleViewModel, string>(this, "InvokeWebViewEval", (sender, arg) =>
            {
                myWebView.Eval(arg);
            });
        }
    }
}
