/*
 * Code-behind for a page whose XAML markup is compiled at build time and loaded in its
 * constructor.
 */
using DorreRio.ViewModels.Trade;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubCustomerSelectionPage
    {
        public SubCustomerSelectionPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
