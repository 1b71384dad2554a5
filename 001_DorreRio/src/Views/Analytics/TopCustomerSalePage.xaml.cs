/*
 * Code-behind page that listens for "InvokeWebViewEval" messages sent by TopCustomerSaleViewModel
 * and runs each message's string as script in the page's web view.
 */
using DorreRio.ViewModels.Analytics;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopCustomerSalePage : ContentPage
    {
        public TopCustomerSalePage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<TopCustomerSaleViewModel, string>(this, "InvokeWebViewEval", (sender, arg) =>
            {
                myWebView.Eval(arg);
            });
        }
    }
}
