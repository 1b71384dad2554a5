/*
 * Content page whose layout is defined in XAML compiled at build time.
 */
namespace DorreRio.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChemistExceptionPage : ContentPage
    {
        /// <summary>
        /// Builds the page's controls from its XAML markup.
        /// </summary>
        public ChemistExceptionPage() =>
            this.InitializeComponent();
    }
}
