/*
 * A Xamarin.Forms page deriving from Base.CollectionBasePage whose own code only loads its XAML
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSelectionForTradeOrderPage : Base.CollectionBasePage
    {
        public ProductSelectionForTradeOrderPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
