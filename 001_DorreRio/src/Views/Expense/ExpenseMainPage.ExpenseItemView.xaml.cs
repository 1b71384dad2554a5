/*
 * Builds in code the view for one expense in a list: a collapsible card whose header always shows
 * the approver, date, approve and edit icons, a distance summary, the approval remarks and a
 * comments entry, and whose expanded content shows feedback, six amount totals and a nested
 * expander of miscellaneous items. Plain property paths bind to the expense item that becomes the
 * view's BindingContext. The two tap commands instead bind through Root to the page's own
 * BindingContext and pass the item as their parameter. Every named style is resolved through
 * FindStyle at build time, so those keys must exist when the view is created.
 */
using DorreRio.Helpers;
using DorreRio.Models.Dtos.Expense;
using DorreRio.ViewModels.Expense;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ToolkitExpander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace DorreRio.Views.Expense
{
    public partial class ExpenseMainPage : Base.CollectionBasePage
    {
        /// <summary>
        /// Looks the key up in the page's own Resources first, so a page-level style overrides an
        /// application-level one with the same key. Only then does it fall back to the application
        /// dictionary. The cast means a resource under that key that is not a Style throws
        /// InvalidCastException.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            return (Style)Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a fresh view tree on each call, so every list item gets its own controls and
        /// bindings rather than sharing one instance.
        /// </summary>
        private View CreateExpenseItemView()
        {
            // Header: approver, date, status icons, route and approval remarks
            var approverLabel = new Label { TextColor = Color.Gray, FontSize = 14 };
            // A FormattedString keeps the fixed prefix and the bound approver name in one label,
            // so only the second span changes with the data.
            var approverText = new FormattedString();
            approverText.Spans.Add(new Span { Text = "Approval Required By " });
            var approverSpan = new Span();
            approverSpan.SetBinding(Span.TextProperty, "ApprovalRequiredBy");
            approverText.Spans.Add(approverSpan);
            approverLabel.FormattedText = approverText;

            var dateLabel = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 20
            };
            // The format turns a date such as 2 March 2024 into "02 March 2024". The month name
            // follows the current culture.
            dateLabel.SetBinding(Label.TextProperty, "ExpenseDate", stringFormat: "{0:dd MMMM yyyy}");
            // A dynamic resource rather than a fixed colour, so the label follows a change to
            // PrimaryColor in the resources while it is shown.
            dateLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var approveLayout = new StackLayout { Margin = new Thickness(5, 0) };
            var approveTap = new TapGestureRecognizer();
            // The item's BindingContext is the expense, not the view model, so the command path
            // goes through Root and its BindingContext to reach ApprovedCommand.
            approveTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ApprovedCommand", source: Root));
            // The "." path passes the whole expense item, which lets the command know which item
            // was tapped.
            approveTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            approveLayout.GestureRecognizers.Add(approveTap);
            var approveIcon = new Label
            {
                Style = FindStyle("TextIcon"),
                HorizontalOptions = LayoutOptions.End,
                Text = "\uF00C",
                Padding = new Thickness(10)
            };
            // Colour and font family come from the item's StatusIcon, but the glyph text is fixed,
            // so this icon always shows the same symbol in the status colour.
            approveIcon.SetBinding(Label.TextColorProperty, "StatusIcon.IconColor");
            approveIcon.SetBinding(Label.FontFamilyProperty, "StatusIcon.FontFamily");
            // Shares ApprovalVisible with the comments entry further down, so the approve icon and
            // the comments box appear and disappear together.
            approveIcon.SetBinding(VisualElement.IsVisibleProperty, "ApprovalVisible");
            approveLayout.Children.Add(approveIcon);

            var editLayout = new StackLayout();
            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpenseItemClickedCommand", source: Root));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editLayout.GestureRecognizers.Add(editTap);
            // Unlike the approve icon, all of this icon's appearance, text included, comes from
            // StatusIcon. It is shown only when CanEdit is true.
            var statusIcon = new Label
            {
                Style = FindStyle("TextIcon"),
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(10)
            };
            statusIcon.SetBinding(Label.TextColorProperty, "StatusIcon.IconColor");
            statusIcon.SetBinding(Label.FontFamilyProperty, "StatusIcon.FontFamily");
            statusIcon.SetBinding(Label.TextProperty, "StatusIcon.IconText");
            statusIcon.SetBinding(VisualElement.IsVisibleProperty, "CanEdit");
            editLayout.Children.Add(statusIcon);

            var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateRow.Children.Add(dateLabel);
            dateRow.Children.Add(approveLayout);
            dateRow.Children.Add(editLayout);

            var areaLabel = new Label { Style = FindStyle("ExpenseItemText") };
            // Joins three values into one string. For example, a FormatedDistance of "A to B", a
            // VisitType of "Local" and 12 Kilometers give "A to B(Local-12)".
            var areaBinding = new MultiBinding { StringFormat = "{0}({1}-{2})" };
            areaBinding.Bindings.Add(new Binding("ExpenseArea.FormatedDistance"));
            areaBinding.Bindings.Add(new Binding("ExpenseType.VisitType"));
            areaBinding.Bindings.Add(new Binding("ExpenseArea.Kilometers"));
            areaLabel.SetBinding(Label.TextProperty, areaBinding);

            var approvalRemarksLabel = new Label { TextColor = Color.Gray, FontSize = 14 };
            var approvalRemarksText = new FormattedString();
            var approvalRemarksSpan = new Span();
            approvalRemarksSpan.SetBinding(Span.TextProperty, "ApprovalRemarks");
            approvalRemarksText.Spans.Add(approvalRemarksSpan);
            approvalRemarksLabel.FormattedText = approvalRemarksText;

            var commentsEntry = new Entry { WidthRequest = 395 };
            // Entry.Text binds two-way by default, so typed comments are written back to
            // ApprovalRemarks, and the grey remarks label above, bound to the same property,
            // updates as the user types.
            commentsEntry.SetBinding(Entry.TextProperty, "ApprovalRemarks");
            commentsEntry.Style = FindStyle("PrimaryEntry");
            commentsEntry.Placeholder = "Comments";
            commentsEntry.SetBinding(VisualElement.IsVisibleProperty, "ApprovalVisible");

            var detailsLayout = new StackLayout();
            detailsLayout.Children.Add(areaLabel);
            detailsLayout.Children.Add(approvalRemarksLabel);
            detailsLayout.Children.Add(commentsEntry);

            var detailsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            detailsRow.Children.Add(detailsLayout);

            var header = new StackLayout();
            header.Children.Add(approverLabel);
            header.Children.Add(dateRow);
            header.Children.Add(detailsRow);

            // Content: remarks, amount totals and miscellaneous items
            var contentGrid = new Grid
            {
                RowSpacing = 8,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 10, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Six auto-height rows and three columns. The first column is a fixed 40 units for
            // icons, the middle one takes the rest, and the last one sizes to its content.
            contentGrid.Style = FindStyle("CollectionViewItemSelectionStyle");

            // With no column set, the icon stays in column 0, the fixed 40-unit column beside the
            // remarks text.
            var remarksIcon = new Label { Style = FindStyle("TextIcon"), Text = "\uF4A4" };
            Grid.SetRow(remarksIcon, 0);
            contentGrid.Children.Add(remarksIcon);

            var remarksLabel = new Label { Style = FindStyle("ExpenseItemText") };
            Grid.SetRow(remarksLabel, 0);
            Grid.SetColumn(remarksLabel, 1);
            remarksLabel.SetBinding(Label.TextProperty, "Remarks");
            // TargetNullValue makes a null Remarks read as "", so the trigger fires for both null
            // and empty remarks and not only for an empty string.
            var emptyRemarksTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Remarks") { TargetNullValue = "" },
                Value = ""
            };
            // While the trigger is active these setters replace the style and the text. When
            // Remarks becomes non-empty they are undone and the bound text shows again.
            emptyRemarksTrigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = FindStyle("EmptyLabel") });
            emptyRemarksTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "No feedback" });
            remarksLabel.Triggers.Add(emptyRemarksTrigger);
            contentGrid.Children.Add(remarksLabel);

            // Row 0 has a fixed height of 60 for headings and row 1 holds the values. The loop
            // below adds six equal star columns, one per total, so each takes a sixth of the
            // width.
            var totalsGrid = new Grid
            {
                ColumnSpacing = 1,
                Margin = new Thickness(0, 5, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(60) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            for (int column = 0; column < 6; column++)
                totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(totalsGrid, 1);
            Grid.SetColumnSpan(totalsGrid, 3);

            // A local helper that captures totalsGrid. It places a heading in row 0 and a bound
            // value in row 1 of the given column. The Children.Add overload sets column and row in
            // one call.
            void AddTotal(string heading, string path, int column)
            {
                var headingLabel = new Label { Style = FindStyle("TotalItemHeading"), Text = heading };
                totalsGrid.Children.Add(headingLabel, column, 0);
                var valueLabel = new Label { Style = FindStyle("TotalItemValue") };
                // N0 rounds to a whole number and adds group separators, so 1234.5 shows as
                // "1,235" under an English culture.
                valueLabel.SetBinding(Label.TextProperty, path, stringFormat: "{0:N0}");
                totalsGrid.Children.Add(valueLabel, column, 1);
            }

            AddTotal("Daily", "ExpenseAmount.Daily", 0);
            AddTotal("Fare", "ExpenseAmount.Fare", 1);
            AddTotal("ExStation", "ExpenseAmount.ExStation", 2);
            AddTotal("Night Stay", "ExpenseAmount.NightStay", 3);
            AddTotal("Misc.", "ExpenseAmount.Miscellaneous", 4);
            AddTotal("Total", "ExpenseAmount.Total", 5);
            contentGrid.Children.Add(totalsGrid);

            var totalsSeparator = new BoxView
            {
                Style = FindStyle("CollectionViewSeperator"),
                BackgroundColor = Color.FromRgba(109, 0, 255, 32),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(totalsSeparator, 4);
            Grid.SetColumnSpan(totalsSeparator, 3);
            contentGrid.Children.Add(totalsSeparator);

            var miscellaneousTitle = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                Text = "Miscellaneous Items",
                TextColor = Color.FromRgb(181, 81, 251)
            };
            var miscellaneousCountLabel = new Label();
            // Binding to Count means the number updates only when the collection notifies a change
            // of Count.
            miscellaneousCountLabel.SetBinding(Label.TextProperty, "MiscellaneousItems.Count");
            miscellaneousCountLabel.FontSize = 16;
            miscellaneousCountLabel.TextColor = Color.White;
            miscellaneousCountLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            miscellaneousCountLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            var miscellaneousCountFrame = new Frame
            {
                Style = FindStyle("MiscellaneousCountFrame"),
                Content = miscellaneousCountLabel
            };
            var miscellaneousHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            miscellaneousHeader.Children.Add(miscellaneousTitle);
            miscellaneousHeader.Children.Add(miscellaneousCountFrame);

            var miscellaneousList = new StackLayout();
            // BindableLayout builds one child per element of MiscellaneousItems inside this
            // StackLayout.
            miscellaneousList.SetBinding(BindableLayout.ItemsSourceProperty, "MiscellaneousItems");
            var emptyInner = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            emptyInner.Children.Add(new Label { Style = FindStyle("CollectionViewEmptyLabel") });
            var emptyView = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            emptyView.Children.Add(emptyInner);
            // The empty view takes the place of the children whenever MiscellaneousItems has no
            // elements.
            BindableLayout.SetEmptyView(miscellaneousList, emptyView);
            // The factory overload calls CreateMiscellaneousItemView once for each item, so each
            // miscellaneous row gets its own view instance.
            BindableLayout.SetItemTemplate(miscellaneousList, new DataTemplate(CreateMiscellaneousItemView));

            // A second expander nested in the content, so the miscellaneous list stays collapsed
            // behind its header with title and count even after the outer card is opened.
            var miscellaneousExpander = new ToolkitExpander
            {
                Header = miscellaneousHeader,
                Content = miscellaneousList
            };
            Grid.SetRow(miscellaneousExpander, 5);
            Grid.SetColumn(miscellaneousExpander, 0);
            Grid.SetColumnSpan(miscellaneousExpander, 3);
            contentGrid.Children.Add(miscellaneousExpander);

            // The outer expander: the header built above is always visible, and contentGrid is
            // shown only while the card is expanded.
            var expander = new ToolkitExpander
            {
                Header = header,
                Content = contentGrid
            };
            Grid.SetRow(expander, 1);
            Grid.SetColumn(expander, 0);
            Grid.SetColumnSpan(expander, 3);

            var bottomSeparator = new BoxView
            {
                Style = FindStyle("CollectionViewSeperator"),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 0, 0)
            };

            // The root stacks the card and its bottom separator with side padding, and this is the
            // view returned for the item.
            var root = new StackLayout { Padding = new Thickness(14, 10, 14, 0) };
            root.Children.Add(expander);
            root.Children.Add(bottomSeparator);
            return root;
        }
    }
}
