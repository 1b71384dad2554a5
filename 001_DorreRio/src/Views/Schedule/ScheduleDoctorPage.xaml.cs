/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.ViewModels.Schedule;

namespace DorreRio.Views.Schedule
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduleDoctorPage : ContentPage
	{
		public ScheduleDoctorPage()
		{
			// Builds the controls declared in this page's XAML markup.
			InitializeComponent();
		}
	}
}
