/*
 * Code-behind for the reports-by-branches page; the constructor's one step loads the page's
 * compiled XAML.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsByBranchesPage : ContentPage
    {
        public ReportsByBranchesPage()
        {
            InitializeComponent();
        }
    }
}
