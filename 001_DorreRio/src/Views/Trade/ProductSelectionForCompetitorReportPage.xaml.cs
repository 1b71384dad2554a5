/*
 * Code-behind for a build-time-compiled XAML page that adds nothing beyond its collection base
 * page.
 */
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSelectionForCompetitorReportPage : Base.CollectionBasePage
    {
        public ProductSelectionForCompetitorReportPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
