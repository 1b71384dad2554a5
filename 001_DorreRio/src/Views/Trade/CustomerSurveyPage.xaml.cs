using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Trade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerSurveyPage : ContentPage
	{
		public CustomerSurveyPage()
		{
			// BindingContext is never set here; compiled bindings expect CustomerSurveyViewModel.
			InitializeComponent();
		}
	}
}
