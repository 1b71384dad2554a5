/*
 * Shows notifications in a popup: the constructor copies them into a bindable collection and binds
 * the view to the popup itself, and the clear-tab command closes it.
 */
using DorreRio.Helpers;
using DorreRio.Models.Dtos;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppNotificationPopup : Popup
    {
        ICommand clearTabCommand;
        /// <summary>
        /// Built on first read and cached in the field, so later reads return the same command.
        /// </summary>
        public ICommand ClearTabCommand => clearTabCommand ??= new Command(ClearTabAction);

        public ObservableCollectionFast<AppNotificationDto> NotificationCollection { get; } = new ObservableCollectionFast<AppNotificationDto>();

        public AppNotificationPopup(IEnumerable<AppNotificationDto> notifications)
        {
            InitializeComponent();
            
            // set binding context
            BindingContext = this;

            // insert data
            NotificationCollection.AddRange(notifications);            

        }

        private void ClearTabAction(object obj)
        {
            // Closes the popup with a null result and ignores the command parameter.
            Dismiss(null);
        }
    }
}
