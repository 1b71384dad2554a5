/*
 * Sets up the expense creation page, building its XAML controls and giving the miscellaneous item
 * list views created by LoadMiscellaneousItemTemplate.
 */
using DorreRio.ViewModels.Expense;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseCreatePage : ContentPage
    {
        /// <summary>
        /// Yields null when the binding context is not an ExpenseCreateViewModel.
        /// </summary>
        ExpenseCreateViewModel ViewModel { get => BindingContext as ExpenseCreateViewModel; set => BindingContext = value; }

        public ExpenseCreatePage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates MiscellaneousItemList; the template
            // calls the loader once per item view.
            BindableLayout.SetItemTemplate(MiscellaneousItemList, new DataTemplate(LoadMiscellaneousItemTemplate));
        }
    }
}
