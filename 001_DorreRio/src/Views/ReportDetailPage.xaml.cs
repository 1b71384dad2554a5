/*
 * Code-behind for the report detail page; construction only loads the page's compiled XAML layout.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportDetailPage : ContentPage
    {
        public ReportDetailPage()
        {
            InitializeComponent();
        }
    }
}
