/*
 * Code-behind for the settings page; creating it loads the XAML markup and nothing else.
 */
using DorreRio.Models;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage ()
		{
			InitializeComponent ();
        }
    }
}
