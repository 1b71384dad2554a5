/*
 * Lets the view model open this page's date picker via MessagingCenter: a "ShowDatePicker" message
 * from ExpenseMainViewModel focuses the picker, and losing focus sends "DateSelected".
 */
using System;

using DorreRio.Views.Base;
using DorreRio.ViewModels.Expense;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Expense
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseMainPage : CollectionBasePage
    {
        public ExpenseMainPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<ExpenseMainViewModel>(this, "ShowDatePicker", sender =>
            {
                DatePickerControl.Focus();
            });
        }

        protected override void OnDisappearing()
        {
            // Paired with the subscribe in OnAppearing, so the picker only reacts while the page
            // is shown.
            MessagingCenter.Unsubscribe<ExpenseMainViewModel>(this, "ShowDatePicker");
        }

        private void DatePickerControl_Unfocused(object sender, FocusEventArgs e)
        {
            // The message carries no date, only the page as sender.
            MessagingCenter.Send(this, "DateSelected");
        }
    }
}
