/*
 * Page subclassing CollectionBasePage whose only behavior is building its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeItemSelectionPage : Base.CollectionBasePage
    {
        public TradeItemSelectionPage()
        {
            // XAML-named controls stay null until this call assigns them.
            InitializeComponent();
        }
    }
}
