/*
 * Build-time-compiled XAML page inheriting collection page behavior; its constructor only loads
 * the markup.
 */
using DorreRio.ViewModels.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBrickProductSalePage : Base.CollectionBasePage
    {
        public TopBrickProductSalePage()
        {
            // Creates the XAML-declared elements before anything uses them.
            InitializeComponent();
        }
    }
}
