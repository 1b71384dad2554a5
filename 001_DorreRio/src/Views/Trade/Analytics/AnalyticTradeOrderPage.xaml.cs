/*
 * Code-behind for a page built on the shared collection base page; its constructor just loads the
 * page's XAML layout, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using DorreRio.Helpers;
using DorreRio.ViewModels.Base;
using DorreRio.Models.Dtos.Analytics;

namespace DorreRio.Views.Trade.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticTradeOrderPage : Views.Base.CollectionBasePage
    {
        public AnalyticTradeOrderPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call has run.
            InitializeComponent();
        }
    }
}
