/*
 * Builds the schedule page in code, binding a hidden date picker, toolbar item, approve button and
 * list to view-model properties and commands by name.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using Xamarin.Forms;

namespace DorreRio.Views.Schedule {
    public partial class SchedulePage : ContentPage {

        // Named elements that generated code would declare.
        private SchedulePage ScheduleContentPage;
        private Xamarin.Forms.DatePicker ReArrangeDatePicker;
        private CollectionView ScheduleCollectionView;

        /// <summary>
        /// Converters are added to Resources before the behaviours, which fetch them by key.
        /// </summary>
        private void InitializeComponent() {
            var itemTappedConverter = new CollectionItemTappedEventArgsConverter();
            var dateChangedEventArgsConverter = new DateChangedEventArgsConverter();

            var datePicker = new Xamarin.Forms.DatePicker();
            var collectionView = new CollectionView();
            var content = new StackLayout();

            ScheduleContentPage = this;
            ReArrangeDatePicker = datePicker;
            ScheduleCollectionView = collectionView;

            Resources = new ResourceDictionary();
            Resources.Add("ItemTappedConverter", itemTappedConverter);
            Resources.Add("DateChangedEventArgsConverter", dateChangedEventArgsConverter);

            this.SetBinding(Page.TitleProperty, "Title");
            BackgroundColor = Color.White;

            var reArrangeItem = new ToolbarItem();
            reArrangeItem.SetBinding(MenuItem.TextProperty, "ReArrangeText");
            reArrangeItem.SetBinding(MenuItem.CommandProperty, "ReArrangeCommand");
            reArrangeItem.Priority = 0;
            reArrangeItem.Order = ToolbarItemOrder.Primary;
            ToolbarItems.Add(reArrangeItem);

            datePicker.SetBinding(Xamarin.Forms.DatePicker.MaximumDateProperty, "ReArrangeDatePicker.MaximumDate");
            datePicker.SetBinding(Xamarin.Forms.DatePicker.MinimumDateProperty, "ReArrangeDatePicker.MinimumDate");
            datePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, "ReArrangeDatePicker.SelectedDate");
            datePicker.IsVisible = false;
            var dateSelectedBehavior = new EventToCommandBehavior();
            dateSelectedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "DateSelected");
            dateSelectedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ReArrangeDateSelectedCommand");
            dateSelectedBehavior.EventArgsConverter = (IValueConverter)Resources["DateChangedEventArgsConverter"];
            datePicker.Behaviors.Add(dateSelectedBehavior);
            content.Children.Add(datePicker);

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };

            var planLabel = new Label();
            planLabel.SetBinding(Label.TextProperty, new Binding("ScheduleDateTime", stringFormat: "Working Plan for {0:MMMM yyyy}"));
            planLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            planLabel.TextColor = Color.Black;
            planLabel.Margin = new Thickness(15);
            header.Children.Add(planLabel);

            var approveButton = new Button();
            approveButton.SetBinding(VisualElement.IsVisibleProperty, "IsApprovalButtonEnabled");
            approveButton.SetBinding(Button.TextProperty, "ApproveButtonText");
            approveButton.Visual = VisualMarker.Material;
            approveButton.BackgroundColor = (Color)Application.Current.Resources["AccentColor"];
            approveButton.FontSize = 12;
            approveButton.Margin = new Thickness(10);
            approveButton.HorizontalOptions = LayoutOptions.End;
            approveButton.SetBinding(Button.CommandProperty, "ApprovalCommand");
            header.Children.Add(approveButton);

            content.Children.Add(header);

            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "ScheduleCollection");
            collectionView.SelectionMode = SelectionMode.Single;
            var selectionChangedBehavior = new EventToCommandBehavior();
            selectionChangedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectionChanged");
            selectionChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectionChangedCommand");
            selectionChangedBehavior.EventArgsConverter = (IValueConverter)Resources["ItemTappedConverter"];
            collectionView.Behaviors.Add(selectionChangedBehavior);

            var emptyView = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var emptyContent = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            var emptyLabel = new Label {
                Text = "No Item Available",
                Margin = new Thickness(10, 25, 10, 10),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center
            };
            emptyContent.Children.Add(emptyLabel);
            emptyView.Children.Add(emptyContent);
            collectionView.EmptyView = emptyView;

            collectionView.ItemTemplate = CreateScheduleItemTemplate();

            content.Children.Add(collectionView);
            Content = content;
        }
    }
}
