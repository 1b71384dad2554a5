/*
 * Subscribes this page to "InvokeWebViewEval" messages from a ProductSaleViewModel and runs each
 * message's string as script in the page's web view.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.ViewModels;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSale : ContentPage
    {
        public ProductSale()
        {
            // Runs before subscribing so myWebView exists whenever the handler fires.
            InitializeComponent();

            MessagingCenter.Subscribe<ProductSaleViewModel, string>(this, "InvokeWebViewEval", (sender, arg) =>
            {
                myWebView.Eval(arg);
            });
        }

    }
}
