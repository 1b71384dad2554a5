/*
 * Builds the details section of the schedule edit page in code as one vertical stack of pickers,
 * entries, map icons and a tappable contact point label. Every control binds by path to properties
 * of the binding context it inherits, so the controls hold no state of their own. CreateEntry
 * wraps an entry in a frame, and CreateMapIcon produces a tinted image whose tap runs a shared map
 * command. Taps on the icons and on the contact point label pass a fixed enum value to the bound
 * commands.
 */
using DorreRio.Enums;
using DorreRio.Services;
using DorreRio.ViewModels.Schedule;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule;

public partial class ScheduleEditPage : ContentPage
{
    /// <summary>
    /// Bindings here are bare paths, so they resolve against whatever BindingContext the returned
    /// view inherits; until the page sets that context, no control shows data or runs a command.
    /// </summary>
    private View CreateMorningAndEveningDetailsView()
    {
        var exceptionPicker = new Picker();
        exceptionPicker.SetBinding(Picker.ItemsSourceProperty, "ExceptionCollection");
        exceptionPicker.SetBinding(Picker.SelectedItemProperty, "SelectedMorningException");

        var morningExceptionMapIcon = CreateMapIcon("Schedule.MorningExceptionMapIconColor", ScheduleMapType.MorningException);

        var plannedView = CreateEntry("IsCallPlannedEnabled", "Schedule.MorningPlanned");
        var remarkView = CreateEntry("IsRemarkEnabled", "Schedule.MorningRemark");

        var fieldForcePicker = new Picker();
        // Visibility is bound on both the picker and its frame, so when the flag is false the
        // frame hides too and leaves no empty border.
        fieldForcePicker.SetBinding(IsVisibleProperty, "IsFieldForceDropDownVisible");
        fieldForcePicker.SetBinding(Picker.ItemsSourceProperty, "FieldForceCollection");
        fieldForcePicker.SetBinding(Picker.SelectedItemProperty, "MorningSelectedFieldForce");
        var fieldForceFrame = new Frame { Content = fieldForcePicker };
        fieldForceFrame.SetBinding(IsVisibleProperty, "IsFieldForceDropDownVisible");

        var workWithPicker = new Picker();
        // IsEnabled is bound on the frame as well as the picker, the same pattern CreateEntry
        // uses, so both parts follow one flag.
        workWithPicker.SetBinding(IsEnabledProperty, "IsWorkWithEnabled");
        workWithPicker.SetBinding(Picker.ItemsSourceProperty, "SeniorAccompaniedCollection");
        workWithPicker.SetBinding(Picker.SelectedItemProperty, "SelectedEveningWorkWith");
        var workWithFrame = new Frame { Content = workWithPicker };
        workWithFrame.SetBinding(IsEnabledProperty, "IsWorkWithEnabled");

        var areaView = CreateEntry("IsAreaEnabled", "Schedule.EveningArea");
        var contactPointView = CreateEntry("IsContactPointEnabled", "Schedule.EveningContactPoint");

        var eveningContactPointMapIcon = CreateMapIcon("Schedule.EveningContactPointMapIconColor", ScheduleMapType.EveningContactPoint);

        var contactPointLabel = new Label();
        contactPointLabel.SetBinding(IsEnabledProperty, "IsContactPointListEnabled");
        // The nested path is resolved step by step, so while EveningSelectedContactPoint is null
        // the label shows no text.
        contactPointLabel.SetBinding(Label.TextProperty, "Schedule.EveningSelectedContactPoint.ContactPoint");
        var contactPointTap = new TapGestureRecognizer();
        contactPointTap.SetBinding(TapGestureRecognizer.CommandProperty, "ContactPointTapCommand");
        // The parameter is fixed to Evening, so ContactPointTapCommand receives that value on
        // every tap of this label.
        contactPointTap.CommandParameter = ContactPointType.Evening;
        contactPointLabel.GestureRecognizers.Add(contactPointTap);
        var contactPointListFrame = new Frame { Content = contactPointLabel };
        contactPointListFrame.SetBinding(IsEnabledProperty, "IsContactPointListEnabled");

        // Children stack top to bottom in the listed order, and each horizontal row puts a map
        // icon to the right of the control it belongs to.
        return new StackLayout
        {
            Children =
            {
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { exceptionPicker, morningExceptionMapIcon }
                },
                plannedView,
                remarkView,
                fieldForceFrame,
                workWithFrame,
                areaView,
                new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { contactPointView, eveningContactPointMapIcon }
                },
                contactPointListFrame
            }
        };
    }

    /// <summary>
    /// Returns the frame rather than the entry, and one path drives IsEnabled on both; for example,
    /// IsRemarkEnabled being false disables the remark entry and its frame together.
    /// </summary>
    private View CreateEntry(string enabledPath, string textPath)
    {
        var entry = new Entry();
        entry.SetBinding(IsEnabledProperty, enabledPath);
        entry.SetBinding(Entry.TextProperty, textPath);
        var frame = new Frame { Content = entry };
        frame.SetBinding(IsEnabledProperty, enabledPath);
        return frame;
    }

    private View CreateMapIcon(string colorPath, ScheduleMapType mapType)
    {
        var icon = new Image();
        // The tint is set through the toolkit's attached tint colour property, so the icon's
        // colour follows the bound value.
        icon.SetBinding(IconTintColorEffect.TintColorProperty, colorPath);
        var tap = new TapGestureRecognizer();
        // Both map icons bind this same command; the parameter says which point the pick is for.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, "MapTabCommand");
        tap.CommandParameter = mapType;
        icon.GestureRecognizers.Add(tap);
        return icon;
    }
}
