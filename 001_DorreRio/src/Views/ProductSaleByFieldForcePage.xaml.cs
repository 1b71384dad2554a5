/*
 * Runs JavaScript strings from the view model's "InvokeWebViewEval" message inside the page's web
 * view.
 */
using System;

using Xamarin.Forms;

namespace DorreRio.Views
{
    public partial class ProductSaleByFieldForcePage : ContentPage
    {
        public ProductSaleByFieldForcePage()
        {
            InitializeComponent();
            // Subscribes after InitializeComponent so myWebView exists; the null source accepts
            // messages from any view model instance.
            MessagingCenter.Subscribe<DorreRio.ViewModels.ProductSaleByFieldForceViewModel, string>(this, "InvokeWebViewEval", (sender, arg) => {
                myWebView.Eval(arg);
            }, null);
        }
    }
}
