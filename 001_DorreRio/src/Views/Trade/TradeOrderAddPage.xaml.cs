/*
 * Code-behind for a XAML page built on CollectionBasePage, with its markup compiled at build time.
 */
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Trade;
using DorreRio.Views.Base;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeOrderAddPage : CollectionBasePage
    {
        public TradeOrderAddPage()
        {
            // Builds the controls declared in the XAML; named elements are null until this call
            // returns.
            InitializeComponent();            
        }
    }
}
