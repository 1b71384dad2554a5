/*
 * Code-behind for a page whose tap handler opens the text of the tapped layout's first Label in
 * the device's external browser.
 */
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppNotificationPage : ContentPage
    {
        public AppNotificationPage()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;
            // Only the first child is read, so the Label holding the link must come first in the
            // tapped StackLayout.
            Label label = stackLayout?.Children.FirstOrDefault() as Label;

            if (label.Text == null) return;
            Browser.OpenAsync(label.Text, BrowserLaunchMode.External);
        }
    }
}
