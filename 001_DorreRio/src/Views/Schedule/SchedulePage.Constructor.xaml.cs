/*
 * Builds the schedule page's controls in code and binds them to a ScheduleViewModel that receives
 * the page's Navigation.
 */
using DorreRio.ViewModels.Schedule;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : ContentPage
    {
    public SchedulePage()
    {
        InitializeComponent();
this.BindingContext=new ScheduleViewModel(Navigation);
    }

    private void InitializeComponent()
    {
        ScheduleContentPage = this;
        SetBinding(TitleProperty, nameof(ScheduleViewModel.Title));

        var reArrangeButton = new Button();
        reArrangeButton.SetBinding(Button.TextProperty, nameof(ScheduleViewModel.ReArrangeText));
        reArrangeButton.SetBinding(Button.CommandProperty, nameof(ScheduleViewModel.ReArrangeCommand));

        ReArrangeDatePicker = new DatePicker();
        ReArrangeDatePicker.SetBinding(DatePicker.MaximumDateProperty, "ReArrangeDatePicker.MaximumDate");
        ReArrangeDatePicker.SetBinding(DatePicker.MinimumDateProperty, "ReArrangeDatePicker.MinimumDate");
        ReArrangeDatePicker.SetBinding(DatePicker.DateProperty, "ReArrangeDatePicker.SelectedDate");
        var dateSelectedBehavior = new EventToCommandBehavior { EventName = nameof(DatePicker.DateSelected) };
        dateSelectedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(ScheduleViewModel.ReArrangeDateSelectedCommand));
        ReArrangeDatePicker.Behaviors.Add(dateSelectedBehavior);

        var scheduleDateLabel = new Label();
        scheduleDateLabel.SetBinding(Label.TextProperty, nameof(ScheduleViewModel.ScheduleDateTime));

        var approvalButton = new Button();
        approvalButton.SetBinding(IsEnabledProperty, nameof(ScheduleViewModel.IsApprovalButtonEnabled));
        approvalButton.SetBinding(Button.TextProperty, nameof(ScheduleViewModel.ApproveButtonText));
        approvalButton.SetBinding(Button.CommandProperty, nameof(ScheduleViewModel.ApprovalCommand));

        ScheduleCollectionView = new CollectionView();
        ScheduleCollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ScheduleViewModel.ScheduleCollection));
        ScheduleCollectionView.SetBinding(SelectableItemsView.SelectionChangedCommandProperty, nameof(ScheduleViewModel.SelectionChangedCommand));

        Content = new StackLayout
        {
            Children =
            {
                reArrangeButton,
                ReArrangeDatePicker,
                scheduleDateLabel,
                approvalButton,
                ScheduleCollectionView
            }
        };
    }
    }
}
