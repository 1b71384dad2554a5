/*
 * Runs script strings that a BrandSaleViewModel sends through MessagingCenter as
 * "InvokeWebViewEval" in this page's web view.
 */
using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrandSalePage : ContentPage
    {
        public BrandSalePage()
        {
            InitializeComponent();
            // Subscribing after InitializeComponent means myWebView already exists when the
            // handler runs.
            MessagingCenter.Subscribe<BrandSaleViewModel, string>(this, "InvokeWebViewEval", (sender, arg) =>
            {
                myWebView.Eval(arg);
            });
        }
    }
}
