/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteFormPage : ContentPage
    {
        public NoteFormPage()
        {
            // Builds the XAML-declared controls, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}
