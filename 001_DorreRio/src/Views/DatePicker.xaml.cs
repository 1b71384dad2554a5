/*
 * Page that keeps the field force email from its navigation details and, whenever a date is
 * picked, calls CheckOSType with Android on the platform-resolved IAppVersion service.
 */
using DorreRio.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePicker : ContentPage
    {
        private readonly string email;
        private readonly DorreRio.Dependencies.IAppVersion appVersion = DependencyService.Get<DorreRio.Dependencies.IAppVersion>();
        public DatePicker(PageNavigationDetails pageNavDetails)
        {
            InitializeComponent();
            email = pageNavDetails.FieldForceEmail;
            // Subscribed after InitializeComponent, because datePicker only exists once the markup
            // has been loaded.
            datePicker.DateSelected += DatePicker_DateSelected;
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            appVersion.CheckOSType(Helpers.OSType.Android);
        }
        private void Button_Clicked(object sender, EventArgs e)
        {

        }
    }
}
