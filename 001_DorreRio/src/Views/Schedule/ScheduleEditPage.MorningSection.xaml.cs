/*
 * Builds the schedule edit page in code as one scrolling vertical form whose controls bind by path
 * to whatever object becomes the page's BindingContext. The constructor stacks the morning section
 * built here above the sections from CreateMorningAndEveningDetailsView and CreateEveningSection.
 * The morning controls read and write Schedule's morning fields. Fixed command parameters let
 * view-model commands that may also serve other sections tell which section invoked them.
 */
using DorreRio.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduleEditPage : ContentPage
	{
		public ScheduleEditPage ()
		{
			// Resolves against the BindingContext, so the title stays at its default until a
			// context exposing Title is assigned.
			this.SetBinding(TitleProperty, "Title");
			// The ScrollView lets the combined sections scroll when they exceed the screen height,
			// and their order in the StackLayout is their order on screen.
			Content = new ScrollView
			{
				Content = new StackLayout { Children = { BuildMorningSection(), CreateMorningAndEveningDetailsView(), CreateEveningSection() } }
			};
		}

		/// <summary>
		/// Returns a padded vertical stack whose child order fixes the on-screen order of the
		/// morning fields.
		/// </summary>
		private View BuildMorningSection()
		{
			var scheduleDatePicker = new Xamarin.Forms.DatePicker();
			// DatePicker.Date binds two-way by default, so picking a date writes straight back to
			// Schedule.ScheduleDate.
			scheduleDatePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "Schedule.ScheduleDate");

			var approvalLabel = new Label();
			approvalLabel.SetBinding(Label.TextProperty, "Schedule.ApprovalText");
			approvalLabel.SetBinding(Label.TextColorProperty, "Schedule.ApprovalTextColor");

			var visitTypePicker = new Picker();
			visitTypePicker.SetBinding(Picker.ItemsSourceProperty, "VisitTypeCollection");
			// Picker.SelectedItem binds two-way by default, so a choice is pushed to
			// SelectedVisitType.
			visitTypePicker.SetBinding(Picker.SelectedItemProperty, "SelectedVisitType");

			var distanceTap = new TapGestureRecognizer();
			// Tapping the distance label runs DistanceTapCommand with no parameter.
			distanceTap.SetBinding(TapGestureRecognizer.CommandProperty, "DistanceTapCommand");
			var distanceLabel = new Label();
			distanceLabel.GestureRecognizers.Add(distanceTap);
			distanceLabel.SetBinding(Label.TextProperty, "SelectedDistance.FormatedDistance");

			var visitPurposePicker = new Picker();
			visitPurposePicker.SetBinding(Picker.ItemsSourceProperty, "VisitPurposeCollection");
			visitPurposePicker.SetBinding(Picker.SelectedItemProperty, "SelectedVisitPurpose");

			var workWithPicker = new Picker();
			workWithPicker.SetBinding(Picker.ItemsSourceProperty, "SeniorAccompaniedCollection");
			workWithPicker.SetBinding(Picker.SelectedItemProperty, "SelectedMorningWorkWith");

			var areaEntry = new Entry();
			// The same flag drives both IsEnabled and IsVisible, so a hidden entry also cannot
			// take input.
			areaEntry.SetBinding(IsEnabledProperty, "IsAreaEnabled");
			areaEntry.SetBinding(Entry.TextProperty, "Schedule.MorningArea");
			areaEntry.SetBinding(IsVisibleProperty, "IsAreaEnabled");

			var contactPointEntry = new Entry();
			contactPointEntry.SetBinding(IsEnabledProperty, "IsContactPointEnabled");
			contactPointEntry.SetBinding(Entry.TextProperty, "Schedule.MorningContactPoint");
			contactPointEntry.SetBinding(IsVisibleProperty, "IsContactPointEnabled");

			var mapButton = new Button { Text = "Map" };
			mapButton.SetBinding(Button.CommandProperty, "MapTabCommand");
			// The fixed parameter ScheduleMapType.MorningContactPoint tells MapTabCommand which
			// map target this button stands for.
			mapButton.CommandParameter = ScheduleMapType.MorningContactPoint;
			mapButton.SetBinding(Button.TextColorProperty, "Schedule.MorningContactPointMapIconColor");

			var contactPointTap = new TapGestureRecognizer();
			contactPointTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContactPointTapCommand");
			// ContactPointType.Morning tells ContactPointTapCommand to act for the morning contact
			// point.
			contactPointTap.CommandParameter = ContactPointType.Morning;
			var contactPointListLabel = new Label();
			contactPointListLabel.SetBinding(IsEnabledProperty, "IsContactPointListEnabled");
			contactPointListLabel.SetBinding(IsVisibleProperty, "IsContactPointListEnabled");
			contactPointListLabel.GestureRecognizers.Add(contactPointTap);
			// Reads through two nested objects, so the label shows nothing while no morning
			// contact point is selected.
			contactPointListLabel.SetBinding(Label.TextProperty, "Schedule.MorningSelectedContactPoint.ContactPoint");

			var visitTimeEntry = new Entry();
			visitTimeEntry.SetBinding(IsEnabledProperty, "IsVisitTimeEnabled");
			visitTimeEntry.SetBinding(IsVisibleProperty, "IsVisitTimeEnabled");
			visitTimeEntry.SetBinding(Entry.TextProperty, "Schedule.MorningVisitTime");

			var exceptionSwitch = new Switch();
			// The switch writes IsExceptionEnabled two-way, and the layout's visibility follows
			// that same flag.
			exceptionSwitch.SetBinding(Switch.IsToggledProperty, "IsExceptionEnabled");
			var exceptionLayout = new StackLayout();
			exceptionLayout.SetBinding(IsVisibleProperty, "IsExceptionEnabled");

			return new StackLayout
			{
				Padding = new Thickness(10),
				Children =
				{
					scheduleDatePicker,
					approvalLabel,
					visitTypePicker,
					distanceLabel,
					visitPurposePicker,
					workWithPicker,
					areaEntry,
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Children = { contactPointEntry, mapButton }
					},
					contactPointListLabel,
					visitTimeEntry,
					exceptionSwitch,
					exceptionLayout
				}
			};
		}
	}
}
