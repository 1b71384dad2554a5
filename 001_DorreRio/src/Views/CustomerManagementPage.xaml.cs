/*
 * Code-behind for a XAML page whose only logic is loading its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerManagementPage : ContentPage
    {
        public CustomerManagementPage()
        {
            InitializeComponent();
        }
    }
}
