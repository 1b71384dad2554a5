/*
 * Shows an image page bound to a view model that the app container builds from the given image
 * source and title, which defaults to "Image View".
 */
using DorreRio.Bootstrap;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPage
    {
        public ImageViewPage(string imageSource, string pageTitle = "Image View")
        {
            InitializeComponent();
            BindingContext = AppContainer.Resolve<ImageViewViewModel>(imageSource, pageTitle);
        }
    }
}
