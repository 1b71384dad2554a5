/*
 * Builds, in code, the per-item view for miscellaneous expense entries shown in the page's
 * collection. Each time the template is used, it lays out an icon, a name, remarks, an amount, a
 * "View Image" tap target and a separator in a grid. Text, icon and colour come from bindings to
 * the item. Styles and colours are looked up by key through the page's resources before the
 * application's.
 */
using DorreRio.Models.Dtos.Expense;
using DorreRio.ViewModels.Expense;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    public partial class ExpenseMainPage : Base.CollectionBasePage
    {
        /// <summary>
        /// The getter builds a new DataTemplate on each access. The template calls the factory once
        /// for each view it realizes, so items share no controls.
        /// </summary>
        private DataTemplate MiscellaneousItemTemplate => new DataTemplate(CreateMiscellaneousItemView);

        /// <summary>
        /// Checks the page's own dictionary first, so a key defined there overrides the
        /// application-wide value. The null check covers a page that has no resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Columns are 40 wide for the icon, star width for text and 60 wide for the amount. The
        /// first two rows size to their content, and the 1-unit row is for a thin line.
        /// </summary>
        private View CreateMiscellaneousItemView()
        {
            var itemGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 10, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 1 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 60 }
                }
            };
            itemGrid.Style = (Style)FindResource("CollectionViewItemSelectionStyle");

            var iconLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("TextIcon")
            };
            // Spanning rows 0 and 1 keeps the icon centred against both the name and the remarks.
            // It stays in column 0 by default.
            Grid.SetRow(iconLabel, 0);
            Grid.SetRowSpan(iconLabel, 2);
            iconLabel.SetBinding(Label.FontFamilyProperty, "FontFamily");
            iconLabel.SetBinding(Label.TextProperty, "IconText");
            iconLabel.SetBinding(Label.TextColorProperty, "IconColor");
            itemGrid.Children.Add(iconLabel);

            var nameLabel = new Label
            {
                Style = (Style)FindResource("MiscellaneousItemText")
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            itemGrid.Children.Add(nameLabel);

            var remarksLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Gray
            };
            // Spanning columns 1 and 2 lets long remarks run under the amount as well as the name.
            Grid.SetRow(remarksLabel, 1);
            Grid.SetColumn(remarksLabel, 1);
            Grid.SetColumnSpan(remarksLabel, 2);
            remarksLabel.SetBinding(Label.TextProperty, "Remarks");
            itemGrid.Children.Add(remarksLabel);

            var amountLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 20,
                TextColor = (Color)FindResource("AccentColor")
            };
            Grid.SetRow(amountLabel, 0);
            Grid.SetRowSpan(amountLabel, 2);
            Grid.SetColumn(amountLabel, 2);
            amountLabel.SetBinding(Label.TextProperty, "ExpenseAmount");
            itemGrid.Children.Add(amountLabel);

            var viewImageLayout = new StackLayout
            {
                Margin = new Thickness(5, 0)
            };
            Grid.SetRow(viewImageLayout, 1);
            Grid.SetColumn(viewImageLayout, 1);

            var viewImageTap = new TapGestureRecognizer();
            // The item's BindingContext is the expense item, so the command is taken from the
            // BindingContext of Root. The parameter still binds to the item's own ImageName.
            viewImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewImageCommand", source: Root));
            viewImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ImageName");
            viewImageLayout.GestureRecognizers.Add(viewImageTap);

            var viewImageLabel = new Label
            {
                Style = (Style)FindResource("TextIcon"),
                Text = "View Image",
                Padding = new Thickness(10)
            };
            viewImageLayout.Children.Add(viewImageLabel);
            itemGrid.Children.Add(viewImageLayout);

            var separator = new BoxView
            {
                BackgroundColor = Color.LightGray,
                Style = (Style)FindResource("CollectionViewSeperator"),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(separator, 3);
            // Spanning all three columns draws the line across the full width of the item.
            Grid.SetColumnSpan(separator, 3);
            itemGrid.Children.Add(separator);

            return itemGrid;
        }
    }
}
