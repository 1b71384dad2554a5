/*
 * Binds the expense page's title and command to the view model's Title and AddExpenseCommand,
 * setting up both bindings in the constructor.
 */
using DorreRio.ViewModels.Expense;
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseMainPage : CollectionBasePage
    {
        public ExpenseMainPage()
        {
            InitializeComponent();

            // The source is the BindingContext object as it stands once InitializeComponent
            // returns, so both bindings must come after that call.
            this.SetBinding(TitleProperty, new Binding(nameof(ExpenseMainViewModel.Title),
                source: this.BindingContext));

            this.SetBinding(CommandProperty, new Binding(nameof(ExpenseMainViewModel.AddExpenseCommand),
                source: this.BindingContext));

        }

    }
}
