/*
 * Holds an image source string and a page title given at construction, so a bound view can show
 * one image.
 */
using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    public class ImageViewViewModel : BaseViewModel
    {
        private string imageSource;
        public string ImageSource
        {
            get => imageSource;
            set => SetProperty(ref imageSource, value);
        }

        public ImageViewViewModel(string imageSource, string pageTitle, INavigationService navigationService) : base(navigationService)
        {
            Title = pageTitle;
            ImageSource = imageSource;
        }
    }
}
