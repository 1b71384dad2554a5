/*
 * Code-behind for a XAML-compiled page that inherits CollectionBasePage; its constructor only
 * loads the XAML layout.
 */
using DorreRio.Helpers.Fonts;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticStockReportPage : CollectionBasePage
    {
        public AnalyticStockReportPage()
        {
            // Builds the controls declared in the XAML, so it must run before code uses them.
            InitializeComponent();
        }
    }
}
