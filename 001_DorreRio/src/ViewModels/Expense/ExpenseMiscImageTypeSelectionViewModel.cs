/*
 * Popup that lets the user take a photo with the camera or choose one from the gallery. It closes
 * with the chosen file paired with the way it was obtained. The tapped option decides which media
 * picker call runs. If no photo comes back, the popup stays open.
 */
using DorreRio.Enums;
using DorreRio.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Expense
{
    public class ExpenseMiscImageTypeSelectionViewModel : PopupBaseViewModel
    {
        #region Backing Fields

        private ICommand optionTabCommand;

        #endregion Backing Fields

        #region Constructors

        public ExpenseMiscImageTypeSelectionViewModel()
        {
            Title = "Pick from...";
        }

        #endregion Constructors

        #region Binding properties

        public ICommand OptionTabCommand => optionTabCommand ?? (optionTabCommand = new Command<ExpenseMiscellaneousImageType>(OptionTabActionAsync));

        #endregion Binding properties

        #region Overrides
        #endregion Overrides

        #region private helper methods

        /// <summary>
        /// The Captured option uses the camera; every other option value opens the gallery.
        /// </summary>
        private async void OptionTabActionAsync(ExpenseMiscellaneousImageType option)
        {
            try
            {
                if (option == ExpenseMiscellaneousImageType.Captured)
                {
                    await CaptureImageAsync();
                    return;
                }

                await PickImageAsync();
            }
            catch (Exception)
            {
                // Permission denied or capture unavailable; the popup stays open so another option
                // can be chosen.
            }
        }

        private async Task CaptureImageAsync()
        {
            var captured = await MediaPicker.CapturePhotoAsync();

            // A null result, such as when the camera is closed without a photo, keeps the popup
            // open.
            if (captured == null)
            {
                return;
            }

            // The popup's result is a tuple of the file and its source, so the receiver can tell
            // camera photos from gallery picks.
            DismissPopup((captured, ExpenseMiscellaneousImageType.Captured));
        }

        private async Task PickImageAsync()
        {
            var result = await MediaPicker.PickPhotoAsync();

            if (result == null)
            {
                return;
            }

            // Gallery picks are tagged PickedFromGallery, which lets the receiver treat them
            // differently from captured photos.
            DismissPopup((result, ExpenseMiscellaneousImageType.PickedFromGallery));
        }

        #endregion private helper methods
    }
}
