/*
 * Builds the evening part of the schedule edit form in code instead of XAML and returns it as one
 * vertical stack. The controls set no source of their own, so every binding resolves against the
 * BindingContext they inherit from the page. Most rows pair a check box with an input, and both
 * are bound to the same flag, so ticking the box enables the input. Values are saved only when the
 * save button runs SaveCommand from that context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DorreRio.ViewModels.Schedule;
using DorreRio.Helpers;
using DorreRio.Enums;

namespace DorreRio.Views.Schedule
{
    public partial class ScheduleEditPage : ContentPage
    {
        /// <summary>
        /// Returns a new, unattached view tree on each call, so a caller should add it to the page
        /// once.
        /// </summary>
        private View CreateEveningSection()
        {
            var visitTimeCheckBox = new CheckBox();
            // nameof yields only the bare member name, so this path is resolved on the binding
            // context itself, not on its Schedule property.
            visitTimeCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ScheduleEditViewModel.IsVisitTimeEnabled));

            var visitTimeEntry = new Entry();
            visitTimeEntry.SetBinding(VisualElement.IsEnabledProperty, nameof(ScheduleEditViewModel.IsVisitTimeEnabled));
            // Dotted paths such as this one bind into the nested Schedule object. Entry text binds
            // two-way by default, so typing writes the value back to Schedule.
            visitTimeEntry.SetBinding(Entry.TextProperty, "Schedule.EveningVisitTime");

            var exceptionCheckBox = new CheckBox();
            exceptionCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ScheduleEditViewModel.IsExceptionEnabled));

            var exceptionPicker = new Picker();
            exceptionPicker.SetBinding(VisualElement.IsEnabledProperty, nameof(ScheduleEditViewModel.IsExceptionEnabled));
            exceptionPicker.SetBinding(Picker.ItemsSourceProperty, nameof(ScheduleEditViewModel.ExceptionCollection));
            // Picker.SelectedItem binds two-way by default, so the choice is written back to
            // SelectedEveningException. The picker's items come from ExceptionCollection.
            exceptionPicker.SetBinding(Picker.SelectedItemProperty, nameof(ScheduleEditViewModel.SelectedEveningException));

            var exceptionMapButton = new Button();
            exceptionMapButton.SetBinding(Button.CommandProperty, nameof(ScheduleEditViewModel.MapTabCommand));
            // The fixed enum argument tells the shared MapTabCommand which map to open for this
            // button.
            exceptionMapButton.CommandParameter = ScheduleMapType.EveningException;
            exceptionMapButton.SetBinding(Button.TextColorProperty, "Schedule.EveningExceptionMapIconColor");

            var callPlannedCheckBox = new CheckBox();
            callPlannedCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ScheduleEditViewModel.IsCallPlannedEnabled));

            var callPlannedEntry = new Entry();
            callPlannedEntry.SetBinding(VisualElement.IsEnabledProperty, nameof(ScheduleEditViewModel.IsCallPlannedEnabled));
            callPlannedEntry.SetBinding(Entry.TextProperty, "Schedule.EveningPlanned");

            var remarkCheckBox = new CheckBox();
            remarkCheckBox.SetBinding(CheckBox.IsCheckedProperty, nameof(ScheduleEditViewModel.IsRemarkEnabled));

            var remarkEditor = new Editor();
            remarkEditor.SetBinding(VisualElement.IsEnabledProperty, nameof(ScheduleEditViewModel.IsRemarkEnabled));
            remarkEditor.SetBinding(Editor.TextProperty, "Schedule.EveningRemark");

            var fieldForceLayout = new StackLayout();
            // The layout and its picker are both bound to the same visibility flag, so they are
            // shown or hidden together.
            fieldForceLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(ScheduleEditViewModel.IsFieldForceDropDownVisible));

            var fieldForcePicker = new Picker();
            fieldForcePicker.SetBinding(VisualElement.IsVisibleProperty, nameof(ScheduleEditViewModel.IsFieldForceDropDownVisible));
            fieldForcePicker.SetBinding(Picker.ItemsSourceProperty, nameof(ScheduleEditViewModel.FieldForceCollection));
            fieldForcePicker.SetBinding(Picker.SelectedItemProperty, nameof(ScheduleEditViewModel.EveningSelectedFieldForce));
            fieldForceLayout.Children.Add(fieldForcePicker);

            var saveButton = new Button();
            saveButton.SetBinding(Button.CommandProperty, nameof(ScheduleEditViewModel.SaveCommand));

            // Rows appear top to bottom in the order listed here, each horizontal row keeping its
            // check box first.
            return new StackLayout
            {
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { visitTimeCheckBox, visitTimeEntry } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { exceptionCheckBox, exceptionPicker, exceptionMapButton } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { callPlannedCheckBox, callPlannedEntry } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { remarkCheckBox, remarkEditor } },
                    fieldForceLayout,
                    saveButton
                }
            };
        }
    }
}
