/*
 * Code-behind for a XAML page built on CollectionBasePage; constructing it only loads its compiled
 * layout.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Trade;
using DorreRio.Views.Base;
using DorreRio.ViewModels.Trade;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProductSelectionForTPOSMReportPage : CollectionBasePage
{
    public ProductSelectionForTPOSMReportPage()
    {
        // Builds the XAML-defined elements, so they exist only after this call returns.
        InitializeComponent();
    }
}
