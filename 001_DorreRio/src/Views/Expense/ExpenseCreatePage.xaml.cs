/*
 * A Xamarin.Forms content page whose only code builds its layout from the XAML compiled with it.
 */
using DorreRio.ViewModels.Expense;
using DorreRio.Views.Helper;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseCreatePage : ContentPage
    {
        public ExpenseCreatePage()
        {
            // This creates the controls declared in XAML, so named elements are null until it
            // runs.
            InitializeComponent();
        }
    }
}
