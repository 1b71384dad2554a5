/*
 * Code-behind for a login page whose layout comes from XAML compiled at build time.
 */
namespace DorreRio.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Builds the XAML-defined controls; they are null until this runs.
            InitializeComponent();
        }
    }
}
