/*
 * Code-behind for a Xamarin.Forms page that takes its behaviour from the collection base page and
 * only loads its XAML layout.
 */
using DorreRio.Helpers;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.ViewModels.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticCustomerCallReportPage : Base.CollectionBasePage
    {
        public AnalyticCustomerCallReportPage()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
