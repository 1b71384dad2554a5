/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML layout and has a handler that
 * opens a fixed web page in the device browser.
 */
using DorreRio.ViewModels.Trade;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PPOSMCreatePage : ContentPage
    {
        public PPOSMCreatePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the handler obsolete keeps the compiler from warning about its call to the
        /// deprecated Device.OpenUri.
        /// </summary>
        [Obsolete]
        private void ButtonViewPPOSMFile(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("http://portal.example:8078/v3.1/pposm.html"));
        }
    }
}
