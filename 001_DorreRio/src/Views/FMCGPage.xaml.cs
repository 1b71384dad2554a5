/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in its compiled XAML.
 */
using DorreRio.Helpers;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FMCGPage : ContentPage
	{
		public FMCGPage ()
		{
			// Builds the controls declared in the XAML; without this call the page would be empty.
			InitializeComponent ();
		}
	}
}
