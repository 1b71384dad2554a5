/*
 * Builds the row template for a schedule list. Each row shows the item's Title and can be tapped
 * to run the page's edit command with that item. A delete icon runs the page's delete command and
 * is visible only while the page allows deletion. A light separator line ends the row.
 * GetResourceColor supplies the title colour, looking in page resources before application
 * resources.
 */
using DorreRio.Helpers.Fonts;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    public partial class DoctorAdditionPage : ContentPage
    {
        private DataTemplate CreateScheduleItemTemplate()
        {
            // The factory lambda runs for each rendered item, so every row gets its own controls;
            // the list sets the returned layout's BindingContext to that item.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = GetResourceColor("AccentColor")
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var deleteIcon = new Label
                {
                    Text = "\uF00D",
                    FontFamily = "FAS",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.OrangeRed
                };

                var deleteTap = new TapGestureRecognizer();
                // source: this resolves the path on the page, so the command comes from the page's
                // BindingContext rather than the item, while "." passes the row's own item as the
                // parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteScheduleCommand", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var deleteLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(10, 5)
                };
                // The flag lives on the page's BindingContext, so one value shows or hides the
                // delete area in every row at once.
                deleteLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.CanDeleteSchedule", source: this));
                deleteLayout.GestureRecognizers.Add(deleteTap);
                deleteLayout.Children.Add(deleteIcon);

                var editTap = new TapGestureRecognizer();
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditScheduleCommand", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var rowLayout = new StackLayout
                {
                    Padding = new Thickness(0, 5),
                    Orientation = StackOrientation.Horizontal
                };
                // This recognizer covers the whole row, including the title; the delete area
                // carries its own recognizer.
                rowLayout.GestureRecognizers.Add(editTap);
                rowLayout.Children.Add(titleLabel);
                rowLayout.Children.Add(deleteLayout);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#EEEEEE"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var itemLayout = new StackLayout();
                itemLayout.Children.Add(rowLayout);
                itemLayout.Children.Add(separator);
                return itemLayout;
            });
        }

        private Color GetResourceColor(string key)
        {
            // A key missing from both dictionaries throws from the application indexer, and a
            // value that is not a Color fails the cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}
