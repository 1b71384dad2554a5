/*
 * Extends the platform web view with two bindable string properties, Uri and FileType; the class
 * only stores them and does no loading of its own.
 */
using Xamarin.Forms;

namespace DorreRio.Controls
{
    public class CustomWebView : WebView
    {
        #region Bindable properties
        /// <summary>
        /// Both properties are registered with a null default, so they read null until they are set
        /// or bound.
        /// </summary>
        public static readonly BindableProperty UriProperty =
        BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), null);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public static readonly BindableProperty FileTypeProperty =
            BindableProperty.Create(nameof(FileType), typeof(string), typeof(CustomWebView), null);

        public string FileType
        {
            get { return (string)GetValue(FileTypeProperty); }
            set { SetValue(FileTypeProperty, value); }
        }
        #endregion
    }
}
