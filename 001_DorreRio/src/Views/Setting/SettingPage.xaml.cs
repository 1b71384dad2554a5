/*
 * Settings page whose navigation list selection is cleared whenever a SettingViewModel sends the
 * CollectionViewClearSelection message.
 */
namespace DorreRio.Views.Setting
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SettingPage : global::Xamarin.Forms.ContentPage
	{
		public SettingPage()
		{
			InitializeComponent();
			// Subscribes after InitializeComponent, which assigns the collection view that the
			// handler resets.
			global::Xamarin.Forms.MessagingCenter.Subscribe<global::DorreRio.ViewModels.SettingViewModel>(this, "CollectionViewClearSelection", sender =>
			{
				SettingNavigationItemCollectionView.SelectedItem = null;
			});
		}
	}
}
