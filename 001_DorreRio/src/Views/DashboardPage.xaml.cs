using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            // InitializeComponent must run first, because myWebView is only assigned there and the
            // subscription below uses it.
            InitializeComponent();

            // Webview behaviour not working with data binding so using below to workaround.
            MessagingCenter.Subscribe<DashboardViewModel, string>(this, "InvokeWebViewEval", (sender, arg) =>
            {
                // The view model publishes script through MessagingCenter because it cannot reach
                // Eval through bindings, so this page runs whatever string it sends.
                myWebView.Eval(arg);
            });
        }
    }
}
