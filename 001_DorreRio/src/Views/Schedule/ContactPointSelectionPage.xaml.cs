/*
 * Adds a search bar when asked: the constructor subscribes to an "AddSearchBar" message from
 * ContactPointSelectionViewModel, and each message builds a SearchBar whose text changes run the
 * view model's SearchCommand, with the event arguments passed through SearchTextChangedConverter.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.ViewModels.Schedule;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactPointSelectionPage : ContentPage
	{
		public ContactPointSelectionPage()
		{
			InitializeComponent();

			// Each message received adds one more bar.
			MessagingCenter.Subscribe<ContactPointSelectionViewModel>(this, "AddSearchBar", (src) =>
			{
				AddSearchBar();
			});
		}

		public void AddSearchBar()
		{
			var searchBar = new SearchBar { Placeholder = "Search..." };

			var vm = BindingContext as ContactPointSelectionViewModel;
			// With no ContactPointSelectionViewModel as binding context there is no command to
			// bind, so no bar is added.
			if (vm == null)
				return;

			searchBar.Behaviors.Add(new EventToCommandBehavior
			{
				EventName = "TextChanged",
				Command = vm.SearchCommand,
				EventArgsConverter = new SearchTextChangedConverter()
			});

			if (DependencyService.Get<IAppVersion>().CheckOSVersion(7, OSType.Android))
			{
				searchBar.HeightRequest = 50;
			}

			SearchBarContainer.Children.Add(searchBar);
		}
	}
}
