/*
 * Code-behind for a page based on CollectionBasePage; its constructor only calls
 * InitializeComponent, which loads the XAML layout that is compiled at build time.
 */
using DorreRio.Helpers;
using DorreRio.Helpers.Values;
using DorreRio.ViewModels;
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeniorAccompaniedSelectionPage : CollectionBasePage
    {
        public SeniorAccompaniedSelectionPage()
        {

            InitializeComponent();
        }
    }
}
