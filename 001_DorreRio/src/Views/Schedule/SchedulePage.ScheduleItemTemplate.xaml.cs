/*
 * Builds, in code, the row template for the schedule list: a vertical stack of labels and one
 * button, all bound to the row's ScheduleDto. The item's properties feed the labels, while taps
 * and clicks go to commands on the ScheduleViewModel found up the visual tree. The edit button and
 * a tap on the whole row pass the item itself as the parameter. Taps on the morning and evening
 * contact point and exception labels pass a position property to MapTabCommand instead.
 */
using DorreRio.Models.Dtos.Schedule.Temp;
using DorreRio.ViewModels.Schedule;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
    public partial class SchedulePage : ContentPage
    {
        /// <summary>
        /// Static and reads no page state; each call returns a new DataTemplate, so the method can
        /// be called before the page's view model exists.
        /// </summary>
        private static DataTemplate CreateScheduleItemTemplate()
        {
            // Xamarin.Forms runs this factory for each item view it creates, so controls and
            // gesture recognizers are never shared between rows. The returned layout's
            // BindingContext is the row's item, which is what every plain property path below
            // resolves against.
            return new DataTemplate(() =>
            {
                // The commands are the page's view model's, found from the row up its parents.
                var viewModel = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ScheduleViewModel));

                var scheduleNoLabel = new Label();
                // Paths use nameof, so renaming a ScheduleDto or ScheduleViewModel member breaks
                // the build instead of leaving a silently empty binding.
                scheduleNoLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.ScheduleNo));

                var approvalLabel = new Label();
                approvalLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.ApprovalText));
                // Text and colour both come from the item, so the approval state drives both
                // without any converter here.
                approvalLabel.SetBinding(Label.TextColorProperty, nameof(ScheduleDto.ApprovalTextColor));

                var oldDateLabel = new Label();
                oldDateLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.OldScheduleDate));
                // The previous date shows only while IsReArranged is true, and an invisible child
                // takes no space in the StackLayout, so no gap is left.
                oldDateLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ScheduleDto.IsReArranged));

                var dateLabel = new Label();
                dateLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.ScheduleDate));

                var visitTypeLabel = new Label();
                visitTypeLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.VisitTypeName));

                var editButton = new Button();
                // When IsEditEnabled is false the button is disabled, so EditCommand cannot be
                // raised for that row.
                editButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ScheduleDto.IsEditEnabled));
                // The "." path binds the parameter to the item itself, so EditCommand receives the
                // whole ScheduleDto rather than one of its fields.
                editButton.SetBinding(Button.CommandParameterProperty, ".");
                // The source is the ancestor lookup, so the path names a member of
                // ScheduleViewModel, not of the item. Until the row sits under an element whose
                // BindingContext is that type, the button has no command.
                editButton.SetBinding(Button.CommandProperty, new Binding(nameof(ScheduleViewModel.EditCommand), source: viewModel));

                var distanceLabel = new Label();
                distanceLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.DistanceName));

                var morningRemarkLabel = new Label();
                morningRemarkLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningRemark));

                var morningSeniorLabel = new Label();
                morningSeniorLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningSeniorAccompaniedName));

                var morningTimeLabel = new Label();
                morningTimeLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningVisitTime));

                var morningAreaLabel = new Label();
                morningAreaLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningArea));

                var morningContactPointLabel = new Label();
                morningContactPointLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningContactPoint));
                var morningContactPointTap = new TapGestureRecognizer();
                // Unlike the edit button, the parameter here is MorningContactPointPosition, not
                // the item, so MapTabCommand receives only that value.
                morningContactPointTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ScheduleDto.MorningContactPointPosition));
                morningContactPointTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ScheduleViewModel.MapTabCommand), source: viewModel));
                // The recognizer is attached to this label alone, so only taps on the contact
                // point text reach MapTabCommand.
                morningContactPointLabel.GestureRecognizers.Add(morningContactPointTap);

                var morningExceptionLabel = new Label();
                morningExceptionLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.MorningExceptionName));
                var morningExceptionTap = new TapGestureRecognizer();
                // Same pattern as the contact point, but it sends the exception's position to the
                // same MapTabCommand.
                morningExceptionTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ScheduleDto.MorningExceptionPosition));
                morningExceptionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ScheduleViewModel.MapTabCommand), source: viewModel));
                morningExceptionLabel.GestureRecognizers.Add(morningExceptionTap);

                var eveningRemarkLabel = new Label();
                eveningRemarkLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningRemark));

                var eveningSeniorLabel = new Label();
                eveningSeniorLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningSeniorAccompaniedName));

                var eveningTimeLabel = new Label();
                eveningTimeLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningVisitTime));

                var eveningAreaLabel = new Label();
                eveningAreaLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningArea));

                var eveningContactPointLabel = new Label();
                eveningContactPointLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningContactPoint));
                var eveningContactPointTap = new TapGestureRecognizer();
                // The evening controls mirror the morning ones and share MapTabCommand; only the
                // bound property names differ.
                eveningContactPointTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ScheduleDto.EveningContactPointPosition));
                eveningContactPointTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ScheduleViewModel.MapTabCommand), source: viewModel));
                eveningContactPointLabel.GestureRecognizers.Add(eveningContactPointTap);

                var eveningExceptionLabel = new Label();
                eveningExceptionLabel.SetBinding(Label.TextProperty, nameof(ScheduleDto.EveningExceptionName));
                var eveningExceptionTap = new TapGestureRecognizer();
                eveningExceptionTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ScheduleDto.EveningExceptionPosition));
                eveningExceptionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ScheduleViewModel.MapTabCommand), source: viewModel));
                eveningExceptionLabel.GestureRecognizers.Add(eveningExceptionTap);

                // The order of Children is the top-to-bottom display order of the row.
                var layout = new StackLayout
                {
                    Children =
                    {
                        scheduleNoLabel,
                        approvalLabel,
                        oldDateLabel,
                        dateLabel,
                        visitTypeLabel,
                        editButton,
                        distanceLabel,
                        morningRemarkLabel,
                        morningSeniorLabel,
                        morningTimeLabel,
                        morningAreaLabel,
                        morningContactPointLabel,
                        morningExceptionLabel,
                        eveningRemarkLabel,
                        eveningSeniorLabel,
                        eveningTimeLabel,
                        eveningAreaLabel,
                        eveningContactPointLabel,
                        eveningExceptionLabel
                    }
                };

                var itemTap = new TapGestureRecognizer();
                // The whole item is the parameter again, so DoctorTapCommand gets the ScheduleDto
                // for the tapped row.
                itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                itemTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ScheduleViewModel.DoctorTapCommand), source: viewModel));
                // Added to the layout rather than to a child, so this tap covers the whole row.
                layout.GestureRecognizers.Add(itemTap);

                // The layout is the row's root view, and the list sets its BindingContext to the
                // item, so it must be the element returned for the bindings above to resolve.
                return layout;
            });
        }
    }
}
