/*
 * Builds, in code, the view for one miscellaneous expense item: a grid with an icon, a title,
 * remarks and amount entries, two icon buttons and a bottom separator. Item fields bind against
 * the item's own binding context. Both buttons bind through the page to commands on the page's
 * binding context and pass the item as their parameter. Styles and colors are looked up by
 * FindStaticResource, which checks the page's resources and then the application's.
 */
using Xamarin.Forms;

namespace DorreRio.Views.Expense
{
    public partial class ExpenseCreatePage : ContentPage
    {
        private object LoadMiscellaneousItemTemplate()
        {
            // Columns "Auto, *, Auto" put the icon on the left, let the title and entries take the
            // remaining width, and put the buttons on the right.
            var grid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d, 10d, 0d, 0d),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto"),
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto"),
                Style = (Style)FindStaticResource("CollectionViewItemSelectionStyle")
            };

            var iconLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 40d,
                FontSize = 24d,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = (Color)FindStaticResource("AccentColor")
            };
            // The icon starts at row 1 and spans three rows, so it sits beside the title, remarks
            // and amount.
            Grid.SetRow(iconLabel, 1);
            Grid.SetRowSpan(iconLabel, 3);
            // Font family and text both come from the item, so each item can supply its own glyph
            // and font.
            iconLabel.SetBinding(Label.FontFamilyProperty, new Binding("FontFamily"));
            iconLabel.SetBinding(Label.TextProperty, new Binding("IconText"));
            grid.Children.Add(iconLabel);

            var deleteButton = new Button
            {
                HeightRequest = 40d,
                Style = (Style)FindStaticResource("IconTextButton"),
                Text = "\uF2ED",
                TextColor = (Color)FindStaticResource("PrimaryColor")
            };
            Grid.SetRow(deleteButton, 1);
            Grid.SetColumn(deleteButton, 2);
            // With the source set to the page, the path resolves as
            // page.BindingContext.DeleteMiscellaneousItemCommand instead of against the item. The
            // "." binding on the next line passes the item itself, so the command knows which item
            // was tapped.
            deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteMiscellaneousItemCommand", source: this));
            deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            grid.Children.Add(deleteButton);

            var imageButton = new Button
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d),
                Style = (Style)FindStaticResource("IconTextButton"),
                Text = "\uF302",
                TextColor = (Color)FindStaticResource("AccentColor2")
            };
            Grid.SetRow(imageButton, 2);
            Grid.SetRowSpan(imageButton, 2);
            Grid.SetColumn(imageButton, 2);
            // This uses the same page-sourced command pattern as the delete button, again passing
            // the item as the parameter.
            imageButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddMiscellaneousImageCommand", source: this));
            imageButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            grid.Children.Add(imageButton);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontSize = 20d
            };
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, new Binding("MiscellaneousTitle"));
            // A dynamic resource follows later changes to the AccentColor entry, unlike the values
            // FindStaticResource reads once when the item is built.
            titleLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            grid.Children.Add(titleLabel);

            var remarksEntry = new Entry
            {
                Style = (Style)FindStaticResource("PrimaryEntry"),
                Placeholder = "Remarks",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence | KeyboardFlags.Spellcheck | KeyboardFlags.Suggestions)
            };
            Grid.SetRow(remarksEntry, 2);
            Grid.SetColumn(remarksEntry, 1);
            // Entry.Text binds two-way by default, so typed remarks are written back to the item's
            // Remarks.
            remarksEntry.SetBinding(Entry.TextProperty, new Binding("Remarks"));
            grid.Children.Add(remarksEntry);

            var amountEntry = new Entry
            {
                Style = (Style)FindStaticResource("PrimaryEntry"),
                Placeholder = "Amount",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };
            Grid.SetRow(amountEntry, 3);
            Grid.SetColumn(amountEntry, 1);
            // The numeric keyboard only shapes on-screen input. The entry still produces text, and
            // the binding converts it for Amount.
            amountEntry.SetBinding(Entry.TextProperty, new Binding("Amount"));
            grid.Children.Add(amountEntry);

            var separator = new BoxView
            {
                BackgroundColor = Color.LightGray,
                Style = (Style)FindStaticResource("CollectionViewSeperator"),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };
            // The separator goes in row 4 and spans all three columns, below the amount entry.
            Grid.SetRow(separator, 4);
            Grid.SetColumnSpan(separator, 3);
            grid.Children.Add(separator);

            return grid;
        }

        /// <summary>
        /// Returns the first match, so a page-level key overrides the application's, and returns
        /// null when neither dictionary has the key. A null cast to Style just leaves no style, but
        /// a cast to Color, a struct, throws, so a missing color key fails the item build.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
