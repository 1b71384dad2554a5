using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Setting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPasswordChangePage : ContentPage
    {
        public SettingPasswordChangePage()
        {
            // Bindings resolve only once BindingContext is set; this constructor never assigns it.
            InitializeComponent();
        }
    }
}
