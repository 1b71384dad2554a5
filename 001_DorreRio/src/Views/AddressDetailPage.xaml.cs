/*
 * Code-behind for the address detail page; the constructor only loads the XAML layout.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressDetailPage : ContentPage
    {
        public AddressDetailPage()
        {
            InitializeComponent();
        }
    }
}
