/*
 * Code-behind for the new update page; the constructor builds the page's view tree from its XAML
 * markup.
 */
using DorreRio.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewUpdatePage : ContentPage
    {
        public NewUpdatePage ()
		{
			InitializeComponent ();
		}
	}
}
