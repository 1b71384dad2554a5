/*
 * Builds the report form in code, binding inputs and commands to the binding context; leaving the
 * page clears its toolbar items.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportAdditionPage : ContentPage
    {
        private ReportAdditionPage page;

        private void InitializeComponent()
        {
            Color Resource(string key) => (Color)Application.Current.Resources[key];

            page = this;

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.WhiteSmoke });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = Resource("AccentColor") });

            var pickerStyle = new Style(typeof(Picker));
            pickerStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.WhiteSmoke });
            pickerStyle.Setters.Add(new Setter { Property = Picker.TitleColorProperty, Value = Resource("AccentColor") });

            var datePickerStyle = new Style(typeof(Xamarin.Forms.DatePicker));
            datePickerStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.WhiteSmoke });

            var resources = new ResourceDictionary();
            resources.Add(entryStyle);
            resources.Add(pickerStyle);
            resources.Add(datePickerStyle);
            Resources = resources;

            Visual = VisualMarker.Material;
            SetBinding(TitleProperty, new Binding("Title"));

            var saveToolbarItem = new ToolbarItem { Text = "Save" };
            saveToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("SaveCommand"));
            ToolbarItems.Add(saveToolbarItem);

            var mainLayout = new StackLayout { Margin = new Thickness(20) };

            var sampleDropLabel = new Label { Margin = new Thickness(0, 0, 0, 10) };
            sampleDropLabel.SetBinding(Label.TextProperty, new Binding("SampleDropName"));
            sampleDropLabel.FontSize = 26;
            sampleDropLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            mainLayout.Children.Add(sampleDropLabel);

            var productsLayout = new StackLayout { Margin = new Thickness(0), Spacing = 0 };
            productsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Products"));
            BindableLayout.SetItemTemplate(productsLayout, new DataTemplate(LoadProductTemplate));
            mainLayout.Children.Add(productsLayout);

            var detailsLabel = new Label { Text = "Details", FontSize = 26, Margin = new Thickness(0, 20, 0, 10) };
            detailsLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            mainLayout.Children.Add(detailsLabel);

            var businessSizeEntry = new Entry
            {
                Placeholder = "Business Size",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence)
            };
            businessSizeEntry.SetBinding(Entry.TextProperty, new Binding("BusinessSize"));
            mainLayout.Children.Add(businessSizeEntry);

            var rankEntry = new Entry
            {
                Placeholder = "Rank",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence)
            };
            rankEntry.SetBinding(Entry.TextProperty, new Binding("Rank"));
            mainLayout.Children.Add(rankEntry);

            var displayEntry = new Entry
            {
                Placeholder = "Display",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence)
            };
            displayEntry.SetBinding(Entry.TextProperty, new Binding("Display"));
            mainLayout.Children.Add(displayEntry);

            var campPicker = new Picker();
            campPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("CampList"));
            campPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedCamp"));
            campPicker.SetBinding(Picker.TitleProperty, new Binding("CampName"));
            mainLayout.Children.Add(campPicker);

            var ispPicker = new Picker();
            ispPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("YesNoList"));
            ispPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedIsp"));
            ispPicker.Title = "ISP Deployment";
            mainLayout.Children.Add(ispPicker);

            var remarksPicker = new Picker();
            remarksPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("RemarksList"));
            remarksPicker.ItemDisplayBinding = new Binding("Remark");
            remarksPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedRemark"));
            remarksPicker.Title = "Remarks";
            mainLayout.Children.Add(remarksPicker);

            var accompaniedLayout = new StackLayout { Padding = new Thickness(10), BackgroundColor = Color.WhiteSmoke };
            var accompaniedTap = new TapGestureRecognizer();
            accompaniedTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SeniorAccompaniedTapCommand"));
            accompaniedLayout.GestureRecognizers.Add(accompaniedTap);

            var accompaniedTitleLabel = new Label { Text = "Accompanied/Join With" };
            accompaniedTitleLabel.TextColor = Resource("AccentColor");
            accompaniedTitleLabel.FontSize = 18;
            accompaniedLayout.Children.Add(accompaniedTitleLabel);

            var accompaniedCountLabel = new Label { FontSize = 16 };
            var accompaniedCountBinding = new MultiBinding { StringFormat = "{0} Selected" };
            accompaniedCountBinding.Bindings.Add(new Binding("SelectedSeniorAccompaniedCount"));
            accompaniedCountLabel.SetBinding(Label.TextProperty, accompaniedCountBinding);
            accompaniedLayout.Children.Add(accompaniedCountLabel);

            var accompaniedFlexLayout = new FlexLayout { Wrap = FlexWrap.Wrap, Direction = FlexDirection.Row };
            accompaniedFlexLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SelectedSeniorAccompanied"));
            BindableLayout.SetItemTemplate(accompaniedFlexLayout, new DataTemplate(LoadSeniorAccompaniedTemplate));
            accompaniedLayout.Children.Add(accompaniedFlexLayout);
            mainLayout.Children.Add(accompaniedLayout);

            var academicPicker = new Picker();
            academicPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("AcademicList"));
            academicPicker.ItemDisplayBinding = new Binding("Name");
            academicPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedAcademic"));
            academicPicker.Title = "Academics";
            mainLayout.Children.Add(academicPicker);

            var academicQuantityEntry = new Entry
            {
                Placeholder = "Academics Quantity",
                Keyboard = Keyboard.Numeric,
                MaxLength = 3,
                ReturnType = ReturnType.Next
            };
            academicQuantityEntry.SetBinding(Entry.TextProperty, new Binding("AcademicQuantity"));
            mainLayout.Children.Add(academicQuantityEntry);

            var gimmickPicker = new Picker();
            gimmickPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("GimmickList"));
            gimmickPicker.ItemDisplayBinding = new Binding("Name");
            gimmickPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedGimmick"));
            gimmickPicker.SetBinding(Picker.TitleProperty, new Binding("GimmickName"));
            mainLayout.Children.Add(gimmickPicker);

            var gimmickQuantityEntry = new Entry
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = 3,
                ReturnType = ReturnType.Next
            };
            gimmickQuantityEntry.SetBinding(Entry.TextProperty, new Binding("GimmickQuantity"));
            gimmickQuantityEntry.SetBinding(Entry.PlaceholderProperty, new Binding("GimmickQuantityName"));
            mainLayout.Children.Add(gimmickQuantityEntry);

            var feedbackEntry = new Entry
            {
                Placeholder = "Feedback",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence)
            };
            feedbackEntry.SetBinding(Entry.TextProperty, new Binding("Feedback"));
            mainLayout.Children.Add(feedbackEntry);

            var nextPlanLayout = new StackLayout { IsVisible = false };
            CompressedLayout.SetIsHeadless(nextPlanLayout, true);
            nextPlanLayout.Children.Add(new Label { Text = "Next Plan Date" });
            var nextPlanDatePicker = new Xamarin.Forms.DatePicker();
            nextPlanDatePicker.SetBinding(Xamarin.Forms.DatePicker.MinimumDateProperty, new Binding("NextPlannedMinimumDate"));
            nextPlanDatePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, new Binding("NextPlannedDate"));
            nextPlanLayout.Children.Add(nextPlanDatePicker);
            mainLayout.Children.Add(nextPlanLayout);

            var picturesLayout = new StackLayout { Margin = new Thickness(0, 15, 0, 0) };
            CompressedLayout.SetIsHeadless(picturesLayout, true);

            var picturesHeaderLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            CompressedLayout.SetIsHeadless(picturesHeaderLayout, true);

            var picturesLabel = new Label { Text = "Pictures", FontSize = 20 };
            picturesLabel.TextColor = Resource("PrimaryColor");
            picturesLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            picturesHeaderLayout.Children.Add(picturesLabel);

            var takePictureLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5),
                Orientation = StackOrientation.Horizontal
            };
            takePictureLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanTakePicture"));
            var takePictureTap = new TapGestureRecognizer();
            takePictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TakePictureCommand"));
            takePictureLayout.GestureRecognizers.Add(takePictureTap);

            var cameraIconLabel = new Label
            {
                Text = "\uF030",
                FontFamily = "FAS",
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            cameraIconLabel.SetBinding(Label.TextColorProperty, new Binding("TakePictureColor"));
            takePictureLayout.Children.Add(cameraIconLabel);

            var takePictureLabel = new Label { Text = "Take Picture" };
            takePictureLabel.SetBinding(Label.TextColorProperty, new Binding("TakePictureColor"));
            takePictureLayout.Children.Add(takePictureLabel);

            picturesHeaderLayout.Children.Add(takePictureLayout);
            picturesLayout.Children.Add(picturesHeaderLayout);

            var mediaFilesLayout = new StackLayout();
            mediaFilesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MediaFiles"));
            BindableLayout.SetItemTemplate(mediaFilesLayout, new DataTemplate(LoadMediaFileTemplate));
            picturesLayout.Children.Add(mediaFilesLayout);

            var emptyPicturesLayout = new StackLayout { Padding = new Thickness(0, 10) };
            emptyPicturesLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmptyPictureTextVisible"));
            emptyPicturesLayout.Children.Add(new Label
            {
                Text = "No Picture added",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.DarkGray
            });
            picturesLayout.Children.Add(emptyPicturesLayout);
            mainLayout.Children.Add(picturesLayout);

            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 40, 0, 20)
            };

            var backButton = new Button { Text = "Back", Visual = VisualMarker.Material };
            backButton.BackgroundColor = Resource("PrimaryColor");
            backButton.SetBinding(Button.CommandProperty, new Binding("NavigateBackCommand"));
            buttonsLayout.Children.Add(backButton);

            var saveButton = new Button { Text = "Save", Visual = VisualMarker.Material };
            saveButton.BackgroundColor = Resource("AccentColor");
            saveButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            saveButton.WidthRequest = 150;
            saveButton.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));
            saveButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSaveButtonEnabled"));
            buttonsLayout.Children.Add(saveButton);
            mainLayout.Children.Add(buttonsLayout);

            Content = new ScrollView { Content = mainLayout };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // page is set only by InitializeComponent.
            if (page != null)
                page.ToolbarItems.Clear();
        }
    }
}
