/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML, loaded when the page
 * is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompetitorProductAddPage : ContentPage
    {
        private void OnValueChanged(object sender, ValueChangedEventArgs e)
        {
        }
        public CompetitorProductAddPage()
        {
            // Builds the controls declared in the XAML; until this runs, the page has none of
            // them.
            InitializeComponent();
        }
    }
}
