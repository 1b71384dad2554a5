/*
 * Code-behind for a compiled-XAML page built on the collection base page; it only loads its
 * markup.
 */
using DorreRio.ViewModels.Trade;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerSelectionForTradeStockReportPage : Base.CollectionBasePage
    {
        public CustomerSelectionForTradeStockReportPage()
        {
            // Builds the controls declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
