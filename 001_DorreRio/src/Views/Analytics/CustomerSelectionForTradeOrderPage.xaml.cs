/*
 * Code-behind for a XAML page derived from CollectionBasePage; construction only loads its
 * compiled XAML layout.
 */
using DorreRio.Views.Base;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerSelectionForTradeOrderPage : CollectionBasePage
    {
        public CustomerSelectionForTradeOrderPage()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
