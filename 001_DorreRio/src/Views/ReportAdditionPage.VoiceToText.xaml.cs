/*
 * Builds a report-entry form in code and binds its controls by property name to the page's binding
 * context. The constructor builds the layout and sets the status bar colour. It then registers a
 * callback that turns selected senior-accompanied rows into visible voice-to-text entries and
 * resets unselected ones. CreateEntry and CreatePicker return controls with their bindings already
 * set.
 */
using DorreRio.Effects;
using DorreRio.Helpers;
using DorreRio.ViewModels;
using DorreRio.Models.Dtos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.CommunityToolkit.Effects;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportAdditionPage : ContentPage
    {
        public ReportAdditionPage()
        {
            InitializeComponent();
            // A dynamic resource lets the status bar colour follow later changes to that resource.
            this.SetDynamicResource(StatusBarColorProperty, nameof(BaseStyle.BackgroundColor));

            // Plain assignment, so each new page replaces any callback set before it.
            SelectMultipleSeniorAccompaniedWithoughEventPage.SelectionChanged = (sender, e) => {
                var itemSelectedColor = (Color)Application.Current.Resources["IconTintColor"];
                if (sender is SelectMultipleSeniorAccompaniedWithoughEventPage selectMultiplePage)
                {
                    foreach (var item in selectMultiplePage.SelectedElements)
                    {
                        item.BackgroundColor = itemSelectedColor;
                        item.BorderColor = itemSelectedColor;
                        // Selected rows grow to 50 while unselected rows drop back to 40, which
                        // makes the active entries stand out.
                        item.MinimumHeightRequest = 50;

                        // Each row is expected to hold its label at child 0 and its
                        // VoiceToTextEntry at child 1.
                        if (item.Children[0] is Label lab)
                        {
                            lab.Opacity = 0;
                        }

                        if (item.Children[1] is VoiceToTextEntry entry)
                        {
                            entry.Opacity = 1;
                            entry.HeightRequest = 60;
                            entry.SetDynamicResource(StyleProperty, nameof(BaseStyle.InputTextStyle));
                            var effect = entry.Effects[0] as VoiceToTextEffect;
                        }
                    }
                    foreach (var item in selectMultiplePage.UnselectedElements)
                    {
                        var lab = item.Children[0] as Label;
                        var entry = item.Children[1] as VoiceToTextEntry;
                        item.BackgroundColor = Color.Transparent;
                        item.BorderColor = itemSelectedColor;
                        lab.Opacity = 1;
                        entry.Opacity = 0;
                        // Deselecting clears the typed text and collapses the entry to zero
                        // height, leaving only the label shown.
                        entry.Text = "";
                        item.MinimumHeightRequest = 40;
                        entry.HeightRequest = 0;
                        
                    }
                }
            };

        }

        /// <summary>
        /// The form scrolls in the star row and the back/save bar sits in the auto row beneath it,
        /// so the buttons stay visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, nameof(ReportAdditionViewModel.Title));

            var saveToolbarItem = new ToolbarItem();
            saveToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ReportAdditionViewModel.SaveCommand));
            ToolbarItems.Add(saveToolbarItem);

            var sampleDropNameEntry = CreateEntry(nameof(ReportAdditionViewModel.SampleDropName));

            var productsView = new CollectionView();
            productsView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ReportAdditionViewModel.Products));

            var businessSizeEntry = CreateEntry(nameof(ReportAdditionViewModel.BusinessSize));
            var rankEntry = CreateEntry(nameof(ReportAdditionViewModel.Rank));
            var displayEntry = CreateEntry(nameof(ReportAdditionViewModel.Display));

            var campPicker = CreatePicker(nameof(ReportAdditionViewModel.CampList), nameof(ReportAdditionViewModel.SelectedCamp));
            var campNameEntry = CreateEntry(nameof(ReportAdditionViewModel.CampName));

            var ispPicker = CreatePicker(nameof(ReportAdditionViewModel.YesNoList), nameof(ReportAdditionViewModel.SelectedIsp));

            var remarkPicker = CreatePicker(nameof(ReportAdditionViewModel.RemarksList), nameof(ReportAdditionViewModel.SelectedRemark));

            var seniorAccompaniedTap = new TapGestureRecognizer();
            seniorAccompaniedTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ReportAdditionViewModel.SeniorAccompaniedTapCommand));
            var seniorAccompaniedLayout = new StackLayout();
            BindableLayout.SetItemsSource(seniorAccompaniedLayout, null);
            seniorAccompaniedLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ReportAdditionViewModel.SelectedSeniorAccompanied));
            var seniorAccompaniedFrame = new Frame { Content = seniorAccompaniedLayout };
            seniorAccompaniedFrame.GestureRecognizers.Add(seniorAccompaniedTap);

            var academicPicker = CreatePicker(nameof(ReportAdditionViewModel.AcademicList), nameof(ReportAdditionViewModel.SelectedAcademic));
            var academicQuantityEntry = CreateEntry(nameof(ReportAdditionViewModel.AcademicQuantity));

            var gimmickPicker = CreatePicker(nameof(ReportAdditionViewModel.GimmickList), nameof(ReportAdditionViewModel.SelectedGimmick));
            var gimmickNameEntry = CreateEntry(nameof(ReportAdditionViewModel.GimmickName));
            var gimmickQuantityEntry = CreateEntry(nameof(ReportAdditionViewModel.GimmickQuantity));
            var gimmickQuantityNameLabel = new Label();
            gimmickQuantityNameLabel.SetBinding(Label.TextProperty, nameof(ReportAdditionViewModel.GimmickQuantityName));

            var feedbackEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            feedbackEditor.SetBinding(Editor.TextProperty, nameof(ReportAdditionViewModel.Feedback));

            var nextPlannedDatePicker = new DatePicker();
            nextPlannedDatePicker.SetBinding(DatePicker.MinimumDateProperty, nameof(ReportAdditionViewModel.NextPlannedMinimumDate));
            nextPlannedDatePicker.SetBinding(DatePicker.DateProperty, nameof(ReportAdditionViewModel.NextPlannedDate));

            var takePictureButton = new Button();
            takePictureButton.SetBinding(IsEnabledProperty, nameof(ReportAdditionViewModel.CanTakePicture));
            takePictureButton.SetBinding(Button.CommandProperty, nameof(ReportAdditionViewModel.TakePictureCommand));
            takePictureButton.SetBinding(Button.BorderColorProperty, nameof(ReportAdditionViewModel.TakePictureColor));
            takePictureButton.SetBinding(Button.TextColorProperty, nameof(ReportAdditionViewModel.TakePictureColor));

            var mediaFilesView = new CollectionView { ItemsLayout = LinearItemsLayout.Horizontal };
            mediaFilesView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ReportAdditionViewModel.MediaFiles));

            var emptyPictureLabel = new Label();
            emptyPictureLabel.SetBinding(IsVisibleProperty, nameof(ReportAdditionViewModel.IsEmptyPictureTextVisible));

            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(ReportAdditionViewModel.NavigateBackCommand));

            var saveButton = new Button();
            saveButton.SetBinding(Button.CommandProperty, nameof(ReportAdditionViewModel.SaveCommand));
            saveButton.SetBinding(IsEnabledProperty, nameof(ReportAdditionViewModel.IsSaveButtonEnabled));

            var formLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Children =
                {
                    sampleDropNameEntry,
                    productsView,
                    businessSizeEntry,
                    rankEntry,
                    displayEntry,
                    campPicker,
                    campNameEntry,
                    ispPicker,
                    remarkPicker,
                    seniorAccompaniedFrame,
                    academicPicker,
                    academicQuantityEntry,
                    gimmickPicker,
                    gimmickNameEntry,
                    gimmickQuantityEntry,
                    gimmickQuantityNameLabel,
                    feedbackEditor,
                    nextPlannedDatePicker,
                    takePictureButton,
                    mediaFilesView,
                    emptyPictureLabel
                }
            };

            var buttonsGrid = new Grid
            {
                Padding = new Thickness(10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            buttonsGrid.Children.Add(backButton, 0, 0);
            buttonsGrid.Children.Add(saveButton, 1, 0);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            rootGrid.Children.Add(new ScrollView { Content = formLayout }, 0, 0);
            rootGrid.Children.Add(buttonsGrid, 0, 1);

            Content = rootGrid;
        }

        /// <summary>
        /// The path is resolved against the inherited binding context, so it must name a property
        /// there.
        /// </summary>
        private static Entry CreateEntry(string path)
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }

        /// <summary>
        /// Binds both the item list and the selection, so the picker shows whichever item the
        /// context selects.
        /// </summary>
        private static Picker CreatePicker(string itemsPath, string selectedItemPath)
        {
            var picker = new Picker();
            picker.SetBinding(Picker.ItemsSourceProperty, itemsPath);
            picker.SetBinding(Picker.SelectedItemProperty, selectedItemPath);
            return picker;
        }
    }
}
