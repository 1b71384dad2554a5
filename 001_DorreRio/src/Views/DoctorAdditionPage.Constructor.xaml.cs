/*
 * Creates the doctor addition page and loads its precompiled XAML layout.
 */
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorAdditionPage
    {
        public DoctorAdditionPage() => InitializeComponent();
    }
}
