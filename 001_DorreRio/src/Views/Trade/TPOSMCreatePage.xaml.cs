/*
 * Xamarin.Forms page code-behind with compiled XAML, whose one button handler opens a fixed web
 * address outside the app.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TPOSMCreatePage
    {
        public TPOSMCreatePage()
        {
            InitializeComponent();
        }

        private void Button_Clicked_3(object sender, EventArgs e)
        {
            // Launcher passes the address to the platform, which opens it in its default handler.
            Xamarin.Essentials.Launcher.OpenAsync(new Uri("http://reports.example:8078/v3.1/pposm.html"));
        }
    }
}
