/*
 * Code-behind for a XAML page derived from CollectionBasePage; construction only loads its
 * build-time-compiled markup.
 */
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticCustomerCallReportInstitutePage : CollectionBasePage
    {
        public AnalyticCustomerCallReportInstitutePage()
        {
            // Creates the XAML-declared elements; named elements stay null before this runs.
            InitializeComponent();
        }
    }
}
