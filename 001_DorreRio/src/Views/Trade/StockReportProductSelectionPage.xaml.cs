/*
 * Code-behind for a XAML page built on CollectionBasePage; the constructor only loads the markup.
 */
using DorreRio.Views.Base;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockReportProductSelectionPage : CollectionBasePage
    {
        public StockReportProductSelectionPage()
        {
            // Creates the controls declared in XAML, compiled at build time.
            InitializeComponent();
        }
    }
}
