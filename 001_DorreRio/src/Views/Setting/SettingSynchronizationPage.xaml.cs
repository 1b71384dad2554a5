/*
 * Keeps the settings page's sync item list without a selected item, clearing it each time the page
 * appears and when the view model sends a clear message.
 */
using DorreRio.ViewModels.Setting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Setting
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingSynchronizationPage : ContentPage
	{
		public SettingSynchronizationPage()
		{
			InitializeComponent();

			// The sender must publish exactly this message name as a
			// SettingSynchronizationViewModel, or this handler never runs.
			MessagingCenter.Subscribe<SettingSynchronizationViewModel>(this, "CollectionViewClearSelection", (sender) =>
			{
				SettingSyncItemCollectionView.SelectedItem = null;
			});

		}

        protected override void OnAppearing()
        {
			SettingSyncItemCollectionView.SelectedItem = null;
		}
	}
}
