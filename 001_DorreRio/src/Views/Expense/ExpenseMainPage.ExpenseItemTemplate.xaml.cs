/*
 * Builds, in code, the data template that draws each expense row of ExpenseMainPage as a Frame
 * around a vertical StackLayout of labels, an entry and a nested list. Each control binds to a
 * property path on the row's binding context, and the nameof expressions tie those paths to
 * ExpenseDto members. The two tappable icons bind their commands through Root, so the commands
 * live on Root's binding context while the tapped row item is passed as the parameter.
 */
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    public partial class ExpenseMainPage : CollectionBasePage
    {
        /// <summary>
        /// The lambda given to DataTemplate runs once for each row it creates, so every row gets
        /// its own controls and gesture recognizers.
        /// </summary>
        private DataTemplate CreateExpenseItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var approvalRequiredByLabel = new Label();
                approvalRequiredByLabel.SetBinding(Label.TextProperty, nameof(ExpenseDto.ApprovalRequiredBy));

                var expenseDateLabel = new Label();
                expenseDateLabel.SetBinding(Label.TextProperty, nameof(ExpenseDto.ExpenseDate));

                var approvalIconTap = new TapGestureRecognizer();
                // The "." path binds the whole row item, the ExpenseDto, as CommandParameter, so
                // the command can tell which expense was tapped.
                approvalIconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", BindingMode.OneWay));
                // Inside a template the binding context is the row item, so the source is set to
                // Root and the path resolves to Root.BindingContext.ApprovedCommand instead of a
                // property of the row.
                approvalIconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ApprovedCommand", source: Root));

                var approvalIconLabel = new Label();
                approvalIconLabel.GestureRecognizers.Add(approvalIconTap);
                approvalIconLabel.SetBinding(Label.TextColorProperty, "StatusIcon.IconColor");
                approvalIconLabel.SetBinding(Label.FontFamilyProperty, "StatusIcon.FontFamily");
                // This icon binds its text, colour and font through StatusIcon.
                approvalIconLabel.SetBinding(Label.TextProperty, "StatusIcon.IconText");
                // The approval icon shows only while ApprovalVisible is true. The status icon
                // below has no visibility binding.
                approvalIconLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ExpenseDto.ApprovalVisible));

                var statusIconTap = new TapGestureRecognizer();
                statusIconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", BindingMode.OneWay));
                // This uses the same pattern as the approval tap, but sends the tapped row to
                // ExpenseItemClickedCommand.
                statusIconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpenseItemClickedCommand", source: Root));

                var statusIconLabel = new Label();
                statusIconLabel.GestureRecognizers.Add(statusIconTap);
                statusIconLabel.SetBinding(Label.TextColorProperty, "StatusIcon.IconColor");
                statusIconLabel.SetBinding(Label.FontFamilyProperty, "StatusIcon.FontFamily");
                statusIconLabel.SetBinding(Label.TextProperty, "StatusIcon.IconText");

                var approvalRemarksEntry = new Entry();
                // The entry is editable only while CanEdit is true. Entry.Text binds two-way by
                // default, so typed remarks write back to ApprovalRemarks, which the label below
                // also shows.
                approvalRemarksEntry.SetBinding(VisualElement.IsEnabledProperty, nameof(ExpenseDto.CanEdit));
                approvalRemarksEntry.SetBinding(Entry.TextProperty, nameof(ExpenseDto.ApprovalRemarks));

                var approvalRemarksLabel = new Label();
                approvalRemarksLabel.SetBinding(Label.TextProperty, nameof(ExpenseDto.ApprovalRemarks));
                approvalRemarksLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ExpenseDto.ApprovalVisible));

                var remarksLabel = new Label();
                remarksLabel.SetBinding(Label.TextProperty, nameof(ExpenseDto.Remarks));

                var dailyLabel = new Label();
                // Dotted paths such as ExpenseAmount.Daily read a property of the nested
                // ExpenseAmount object on the row.
                dailyLabel.SetBinding(Label.TextProperty, "ExpenseAmount.Daily");

                var fareLabel = new Label();
                fareLabel.SetBinding(Label.TextProperty, "ExpenseAmount.Fare");

                var exStationLabel = new Label();
                exStationLabel.SetBinding(Label.TextProperty, "ExpenseAmount.ExStation");

                var nightStayLabel = new Label();
                nightStayLabel.SetBinding(Label.TextProperty, "ExpenseAmount.NightStay");

                var miscellaneousLabel = new Label();
                miscellaneousLabel.SetBinding(Label.TextProperty, "ExpenseAmount.Miscellaneous");

                var totalLabel = new Label();
                totalLabel.SetBinding(Label.TextProperty, new Binding("ExpenseAmount.Total", BindingMode.OneWay));

                var miscellaneousCountLabel = new Label();
                // Shows how many miscellaneous items the row holds, read through the collection's
                // Count.
                miscellaneousCountLabel.SetBinding(Label.TextProperty, new Binding("MiscellaneousItems.Count", BindingMode.OneWay));

                var miscellaneousItemsLayout = new StackLayout();
                // BindableLayout fills this StackLayout with one child for each entry in
                // MiscellaneousItems.
                miscellaneousItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ExpenseDto.MiscellaneousItems));

                // The children stack top to bottom in this order.
                var layout = new StackLayout
                {
                    Children =
                    {
                        approvalRequiredByLabel,
                        expenseDateLabel,
                        approvalIconLabel,
                        statusIconLabel,
                        approvalRemarksEntry,
                        approvalRemarksLabel,
                        remarksLabel,
                        dailyLabel,
                        fareLabel,
                        exStationLabel,
                        nightStayLabel,
                        miscellaneousLabel,
                        totalLabel,
                        miscellaneousCountLabel,
                        miscellaneousItemsLayout
                    }
                };

                // The Frame wraps each row's layout.
                return new Frame { Content = layout };
            });
        }
    }
}
