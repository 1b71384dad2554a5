/*
 * Partial CollectionBasePage page whose constructor loads its layout from XAML compiled at build
 * time.
 */
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockReportCreatePage: CollectionBasePage
    {
        public StockReportCreatePage()
        {
            // Builds the view tree declared in the XAML markup.
            InitializeComponent();
        }
    }
}
