/*
 * Builds the expense page in code: named elements, page styles, a bound hidden date picker,
 * toolbar and totals grids, and the item template.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.Views.Expense {
    public partial class ExpenseMainPage : global::DorreRio.Views.Base.CollectionBasePage {

        // Named elements that generated code would declare.
        private ExpenseMainPage Root;
        private Xamarin.Forms.DatePicker DatePickerControl;

        /// <summary>
        /// Style order matters: ExpenseItemText2 looks up ExpenseItemText, so that style must be
        /// added first.
        /// </summary>
        private void InitializeComponent() {
            var datePicker = new Xamarin.Forms.DatePicker();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Root", this);
            if (StyleId == null)
                StyleId = "Root";
            nameScope.RegisterName("DatePickerControl", datePicker);
            if (datePicker.StyleId == null)
                datePicker.StyleId = "DatePickerControl";
            Root = this;
            DatePickerControl = datePicker;

            var resources = new ResourceDictionary();
            Resources = resources;

            var textIcon = new Style(typeof(Label));
            textIcon.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("AccentColor") });
            textIcon.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            textIcon.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            textIcon.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "FAL" });
            textIcon.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            resources.Add("TextIcon", textIcon);

            var expenseItemText = new Style(typeof(Label));
            expenseItemText.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            expenseItemText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            expenseItemText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            resources.Add("ExpenseItemText", expenseItemText);

            var expenseItemText2 = new Style(typeof(Label)) { BasedOn = (Style)FindStaticResource("ExpenseItemText") };
            expenseItemText2.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("AccentColor2") });
            expenseItemText2.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            resources.Add("ExpenseItemText2", expenseItemText2);

            var miscellaneousItemText = new Style(typeof(Label));
            miscellaneousItemText.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            miscellaneousItemText.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#AA000000") });
            miscellaneousItemText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            resources.Add("MiscellaneousItemText", miscellaneousItemText);

            var totalItemHeading = new Style(typeof(Label));
            totalItemHeading.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("AccentColor") });
            totalItemHeading.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            totalItemHeading.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            totalItemHeading.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            totalItemHeading.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            totalItemHeading.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            totalItemHeading.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            totalItemHeading.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(2) });
            resources.Add("TotalItemHeading", totalItemHeading);

            var totalItemValue = new Style(typeof(Label));
            totalItemValue.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            totalItemValue.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            totalItemValue.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            resources.Add("TotalItemValue", totalItemValue);

            var miscellaneousCountFrame = new Style(typeof(Frame));
            miscellaneousCountFrame.Setters.Add(new Setter { Property = VisualElement.MinimumWidthRequestProperty, Value = 28d });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 28d });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10, 0) });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = true });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.IsClippedToBoundsProperty, Value = true });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#D293FE") });
            miscellaneousCountFrame.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("MiscellaneousCountFrame", miscellaneousCountFrame);

            Visual = VisualMarker.Material;
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var addToolbarItem = new ToolbarItem { Text = "Add", Order = ToolbarItemOrder.Primary, Priority = 0 };
            addToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("AddExpenseCommand"));
            ToolbarItems.Add(addToolbarItem);

            datePicker.SetBinding(Xamarin.Forms.DatePicker.MaximumDateProperty, new Binding("MaximumDate"));
            datePicker.IsVisible = false;
            datePicker.Unfocused += DatePickerControl_Unfocused;
            datePicker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, new Binding("SelectedDate", BindingMode.TwoWay));
            Header.Add(datePicker);

            var totalsTitleGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 10, 0, 0),
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            totalsTitleGrid.Style = (Style)FindStaticResource("CollectionViewItemSelectionStyle");

            var totalsLabel = new Label {
                FontSize = 18,
                Margin = new Thickness(0, 10, 0, 0),
                Text = "Totals"
            };
            Grid.SetColumn(totalsLabel, 1);
            totalsLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            totalsTitleGrid.Children.Add(totalsLabel);

            var approvalButton = new Button {
                MinimumHeightRequest = 10,
                Margin = new Thickness(0, 0, 20, 0),
                BackgroundColor = Color.MidnightBlue
            };
            Grid.SetColumn(approvalButton, 2);
            Grid.SetRow(approvalButton, 0);
            approvalButton.SetBinding(Button.TextProperty, new Binding("ApprovalText"));
            approvalButton.SetBinding(Button.CommandProperty, new Binding("AllApprovedCommand"));
            totalsTitleGrid.Children.Add(approvalButton);
            Header.Add(totalsTitleGrid);

            var totalsGrid = new Grid {
                ColumnSpacing = 1,
                Margin = new Thickness(10, 5, 10, 0),
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(60) },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            Label CreateHeading(string text, int column) {
                var label = new Label { Style = (Style)FindStaticResource("TotalItemHeading"), Text = text };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                return label;
            }

            Label CreateValue(string path, int row, int column) {
                var label = new Label { Style = (Style)FindStaticResource("TotalItemValue") };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:N0}"));
                return label;
            }

            totalsGrid.Children.Add(CreateHeading("Daily", 0));
            totalsGrid.Children.Add(CreateValue("TotalAmount.Daily", 1, 0));
            totalsGrid.Children.Add(CreateValue("TotalAmount.DaysDaily", 2, 0));
            totalsGrid.Children.Add(CreateHeading("Fare", 1));
            totalsGrid.Children.Add(CreateValue("TotalAmount.Fare", 1, 1));
            totalsGrid.Children.Add(CreateValue("TotalAmount.DaysFare", 2, 1));
            totalsGrid.Children.Add(CreateHeading("ExStation", 2));
            totalsGrid.Children.Add(CreateValue("TotalAmount.ExStation", 1, 2));
            totalsGrid.Children.Add(CreateValue("TotalAmount.DaysExStation", 2, 2));
            totalsGrid.Children.Add(CreateHeading("Night Stay", 3));
            totalsGrid.Children.Add(CreateValue("TotalAmount.NightStay", 1, 3));
            totalsGrid.Children.Add(CreateValue("TotalAmount.DaysNightStay", 2, 3));
            totalsGrid.Children.Add(CreateHeading("Misc.", 4));
            totalsGrid.Children.Add(CreateValue("TotalAmount.Miscellaneous", 1, 4));
            totalsGrid.Children.Add(CreateValue("TotalAmount.DaysMiscellaneous", 2, 4));
            totalsGrid.Children.Add(CreateHeading("Total", 5));
            totalsGrid.Children.Add(CreateValue("TotalAmount.Total", 1, 5));
            Header.Add(totalsGrid);

            var separator = new BoxView();
            Grid.SetRow(separator, 4);
            Grid.SetColumnSpan(separator, 3);
            separator.Style = (Style)FindStaticResource("CollectionViewSeperator");
            separator.BackgroundColor = Color.FromHex("#206D00FF");
            separator.VerticalOptions = LayoutOptions.End;
            Header.Add(separator);

            BaseCollectionViewItemTemplate = new DataTemplate(CreateExpenseItemView);
        }

        private object FindStaticResource(string key) {
            // Page resources shadow application ones, and a missing key throws.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
