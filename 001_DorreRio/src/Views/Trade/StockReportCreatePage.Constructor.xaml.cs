/*
 * Partial page derived from CollectionBasePage whose constructor builds its layout from XAML
 * compiled at build time.
 */
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockReportCreatePage : CollectionBasePage
    {
        public StockReportCreatePage()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
