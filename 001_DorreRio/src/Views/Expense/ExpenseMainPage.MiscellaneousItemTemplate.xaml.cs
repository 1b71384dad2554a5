/*
 * Builds a Xamarin.Forms DataTemplate that lays out one miscellaneous expense item as a two-column
 * grid, with an icon label on the left and a stack of fields on the right. Each control binds by
 * property name to the item's binding context, and the entries bind two-way so edits write back to
 * the item.
 */
using DorreRio.Models.Dtos.Expense;
using Xamarin.Forms;

namespace DorreRio.Views.Expense
{
    public partial class ExpenseMainPage
    {
        private DataTemplate CreateMiscellaneousItemTemplate()
        {
            // The factory lambda runs for each templated item, so every item gets its own new
            // controls rather than sharing one set.
            return new DataTemplate(() =>
            {
                var iconLabel = new Label { VerticalOptions = LayoutOptions.Center };
                iconLabel.SetBinding(Label.FontFamilyProperty, nameof(ExpenseMiscellaneousItemDto.FontFamily));
                iconLabel.SetBinding(Label.TextProperty, nameof(ExpenseMiscellaneousItemDto.IconText));
                iconLabel.SetBinding(Label.TextColorProperty, nameof(ExpenseMiscellaneousItemDto.IconColor), BindingMode.TwoWay);

                var nameEntry = new Entry { Placeholder = "Name" };
                nameEntry.SetBinding(Entry.TextProperty, nameof(ExpenseMiscellaneousItemDto.Name), BindingMode.TwoWay);

                var remarksEntry = new Entry { Placeholder = "Remarks" };
                remarksEntry.SetBinding(Entry.TextProperty, nameof(ExpenseMiscellaneousItemDto.Remarks), BindingMode.TwoWay);

                // The numeric keyboard only changes the on-screen keys; the entered text still
                // passes through the binding to ExpenseAmount.
                var amountEntry = new Entry { Placeholder = "Amount", Keyboard = Keyboard.Numeric };
                amountEntry.SetBinding(Entry.TextProperty, nameof(ExpenseMiscellaneousItemDto.ExpenseAmount), BindingMode.TwoWay);

                var imageNameLabel = new Label();
                imageNameLabel.SetBinding(Label.TextProperty, nameof(ExpenseMiscellaneousItemDto.ImageName), BindingMode.TwoWay);

                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var details = new StackLayout
                {
                    Children = { nameEntry, remarksEntry, amountEntry, imageNameLabel }
                };

                // Column 0 is Auto, so it takes the icon's width, and column 1 is Star, so the
                // details fill the remaining width.
                grid.Children.Add(iconLabel, 0, 0);
                grid.Children.Add(details, 1, 0);

                return grid;
            });
        }
    }
}
