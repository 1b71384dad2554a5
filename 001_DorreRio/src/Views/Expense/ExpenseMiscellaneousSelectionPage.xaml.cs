/*
 * Code-behind for a PopupBasePage subclass whose constructor only loads its XAML-declared layout.
 */
namespace DorreRio.Views.Expense;

using DorreRio.Views.Base;

public partial class ExpenseMiscellaneousSelectionPage : PopupBasePage
{
    public ExpenseMiscellaneousSelectionPage()
    {
        InitializeComponent();
    }

}
