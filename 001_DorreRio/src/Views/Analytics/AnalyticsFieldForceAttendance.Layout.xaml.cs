/*
 * Builds the attendance page in code: page styles, a grouped CollectionView bound to
 * FieldForceCollection, and selection changes forwarded to SelectionChangedCommand.
 */
using DorreRio.Behaviours;
using DorreRio.Converters;
using DorreRio.ViewModels.Analytics;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    public partial class AnalyticsFieldForceAttendance : ContentPage
    {
        // Named element that generated code would declare.
        private CollectionView FieldForceCollectionView;

        /// <summary>
        /// Resources must be assigned before the behaviour reads ItemTappedConverter from them; the
        /// header date is taken once from DateTime.Now.
        /// </summary>
        private void InitializeComponent()
        {
            var analyticBox = new Style(typeof(Frame));
            analyticBox.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(5) });
            analyticBox.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            analyticBox.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#757574") });
            analyticBox.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            analyticBox.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 10f });
            analyticBox.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d });

            var analyticText = new Style(typeof(Label));
            analyticText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            analyticText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            analyticText.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });

            Resources = new ResourceDictionary
            {
                { "AnalyticBox", analyticBox },
                { "AnalyticText", analyticText },
                { "ItemTappedConverter", new CollectionItemTappedEventArgsConverter() }
            };

            this.SetBinding(Page.TitleProperty, "Title");

            var headerText = new FormattedString();
            headerText.Spans.Add(new Span
            {
                Text = "Attendance ",
                FontSize = 24,
                TextColor = (Color)Application.Current.Resources["AccentColor"]
            });
            var dateSpan = new Span { FontSize = 14 };
            dateSpan.SetBinding(Span.TextProperty, new Binding(".", stringFormat: "{0:MMMM dd, yyyy}", source: DateTime.Now));
            headerText.Spans.Add(dateSpan);

            var headerLabel = new Label
            {
                Padding = new Thickness(10, 20, 20, 10),
                TextColor = Color.Black,
                FormattedText = headerText
            };

            var emptyLabel = new Label
            {
                Style = (Style)Application.Current.Resources["CollectionViewEmptyLabel"]
            };
            var emptyInner = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            emptyInner.Children.Add(emptyLabel);
            var emptyView = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            emptyView.Children.Add(emptyInner);

            FieldForceCollectionView = new CollectionView
            {
                StyleId = "FieldForceCollectionView",
                IsGrouped = true,
                SelectionMode = SelectionMode.None,
                Header = headerLabel,
                GroupHeaderTemplate = CreateHeadingTemplate(),
                EmptyView = emptyView,
                ItemTemplate = new DataTemplate(() => new AttendanceItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate())
            };
            FieldForceCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "FieldForceCollection");

            var selectionBehavior = new EventToCommandBehavior();
            selectionBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectionChanged");
            selectionBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectionChangedCommand");
            selectionBehavior.EventArgsConverter = (IValueConverter)Resources["ItemTappedConverter"];
            FieldForceCollectionView.Behaviors.Add(selectionBehavior);

            Content = FieldForceCollectionView;
        }
    }
}
