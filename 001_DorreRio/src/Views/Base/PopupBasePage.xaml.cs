/*
 * Base popup that lets derived pages add views to its content grid, and closes itself with the
 * sent result when any PopupBaseViewModel sends "PopupDismiss".
 */
using System.Collections.Generic;
using DorreRio.ViewModels.Base;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorreRio.Views.Base
{
    public partial class PopupBasePage : Popup
    {
        /// <summary>
        /// Returns the grid's live children collection, so adding views here places them inside the
        /// grid.
        /// </summary>
        public IList<View> BasePageContent => this.BaseContentGrid.Children;

        public PopupBasePage()
        {
            InitializeComponent();

            //Create Subscribe which will listen PopupDismiss message from PopupBaseViewModel and remove this popup
            MessagingCenter.Subscribe<PopupBaseViewModel, object>(this, "PopupDismiss", (sender, result) =>
            {
                // Unsubscribing first means this popup responds to only one dismiss message.
                MessagingCenter.Unsubscribe<PopupBaseViewModel, object>(this, "PopupDismiss");
                this.Dismiss(result);
            });
        }
    }
}
