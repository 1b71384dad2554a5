/*
 * Code-behind for a popup page derived from the shared popup base page, with its XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ExpenseMiscImageTypeSelectionPage : global::DorreRio.Views.Base.PopupBasePage
	{
		public ExpenseMiscImageTypeSelectionPage ()
		{
			// Builds the controls declared in the XAML, so they exist only after this call.
			InitializeComponent ();
		}
	}
}
