/*
 * Code-behind for the schedule page that clears the collection view's selection on appearing or
 * when the schedule view model asks, and opens the date picker at a date the view model sends.
 */
using DorreRio.ViewModels.Schedule;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : ContentPage
    {
        public SchedulePage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<ScheduleViewModel>(this, "CollectionViewClearSelection", src =>
            {
                ScheduleCollectionView.SelectedItem = null;
            });
        }
        protected override void OnAppearing()
        {
            ScheduleCollectionView.SelectedItem = null;
            // Subscribed here and removed in OnDisappearing, so repeated appearances do not stack
            // duplicate handlers.
            MessagingCenter.Subscribe<ScheduleViewModel, DateTime>(this, "ShowDatePicker", (sender, dateTime) =>
            {
                ReArrangeDatePicker.Date = dateTime;
                // Unfocusing first lets Focus open the picker again even if it already holds
                // focus.
                ReArrangeDatePicker.Unfocus();
                ReArrangeDatePicker.Focus();
            });
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ScheduleViewModel, DateTime>(this, "ShowDatePicker");
        }
    }
}
