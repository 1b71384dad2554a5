/*
 * A popup page whose constructor only loads its XAML layout; everything else comes from its popup
 * base page.
 */
using DorreRio.Converters;
using DorreRio.Helpers.Fonts;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Trade;
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DorreRio.Views.Trade
{
    public partial class TPOSMItemCreatePopupPage : global::DorreRio.Views.Base.PopupBasePage
    {
        public TPOSMItemCreatePopupPage()
        {
            // Loads the XAML markup and creates its named elements, so nothing should touch those
            // elements before this call.
            InitializeComponent();
        }
    }
}
