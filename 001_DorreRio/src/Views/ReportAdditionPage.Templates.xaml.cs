/*
 * Builds in code the item views for the report-addition page's lists: a product row with an
 * editable sample count, a text chip per selected senior, and a picture row with open and delete
 * taps. Item content binds to the list item through the inherited binding context. The picture
 * row's commands and delete visibility use the page as binding source, which reaches the page's
 * view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    public partial class ReportAdditionPage : ContentPage
    {
        public ReportAdditionPage()
        {
            // Loads the XAML, including any page-level Resources that LoadMediaFileTemplate looks
            // up first.
            InitializeComponent();
        }

        // Row for each product of the sample drop: its name and the samples given.
        private View LoadProductTemplate()
        {
            var nameLabel = new Label { FontSize = 16, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            // nameof keeps the path in step with a rename of the SelectedProduct property; the
            // binding source is the row's item.
            nameLabel.SetBinding(Label.TextProperty, nameof(Models.SelectedProduct.ProductName));
            var samplesEntry = new Entry { Placeholder = "Samples", Keyboard = Keyboard.Numeric, WidthRequest = 100 };
            // Entry.Text binds two-way by default, so a typed count is written back to the item's
            // SamplesCount.
            samplesEntry.SetBinding(Entry.TextProperty, nameof(Models.SelectedProduct.SamplesCount));
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { nameLabel, samplesEntry } };
        }

        // Chip for each selected senior (the item is the senior's code).
        private View LoadSeniorAccompaniedTemplate()
        {
            var label = new Label { FontSize = 14, Margin = new Thickness(0, 0, 8, 4) };
            // The path "." binds to the item itself, so the chip shows the item's text as is.
            label.SetBinding(Label.TextProperty, ".");
            return label;
        }

        // Row shown for each picture of the report: tapping the row opens the picture,
        // tapping the icon on the right deletes it.
        private View LoadMediaFileTemplate()
        {
            object accentColor;
            // Page resources come first; the Application dictionary indexer throws if AccentColor
            // is missing there too.
            if (!Resources.TryGetValue("AccentColor", out accentColor))
                accentColor = Application.Current.Resources["AccentColor"];

            // The TextColor cast requires the resource to be a Color value.
            var pictureLabel = new Label
            {
                Text = "Picture",
                FontSize = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)accentColor
            };

            var deleteIcon = new Label
            {
                Text = "\uF00D",
                FontFamily = "FAS",
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.OrangeRed
            };

            var deleteTapped = new TapGestureRecognizer();
            // With source: this, the path starts at the page, so the command comes from the page's
            // view model while the parameter "." is the picture item.
            deleteTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeletePictureCommand", source: this));
            deleteTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var deleteLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5)
            };
            // Hidden when CanDeletePictures is false, which also takes away the delete tap target.
            deleteLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.CanDeletePictures", source: this));
            // The recognizer sits on the padded layout, so the padding widens the tap area around
            // the icon.
            deleteLayout.GestureRecognizers.Add(deleteTapped);
            deleteLayout.Children.Add(deleteIcon);

            var pictureTapped = new TapGestureRecognizer();
            pictureTapped.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PictureTappedCommand", source: this));
            pictureTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var rowLayout = new StackLayout
            {
                Padding = new Thickness(0, 5),
                Orientation = StackOrientation.Horizontal
            };
            rowLayout.GestureRecognizers.Add(pictureTapped);
            rowLayout.Children.Add(pictureLabel);
            rowLayout.Children.Add(deleteLayout);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#EEEEEE"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Each item stacks its row above a one-unit separator line.
            var itemLayout = new StackLayout();
            itemLayout.Children.Add(rowLayout);
            itemLayout.Children.Add(separator);
            return itemLayout;
        }
    }
}
