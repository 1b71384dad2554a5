/*
 * Loads the bundled asset Graphs/g3.html into the page's web view, with the platform file manager
 * turning the asset path into a URL.
 */
using DorreRio.Dependencies;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraphView
    {
        public GraphView(string _mainMenu)
        {
            InitializeComponent();
            webview.Source = DependencyService.Get<IFileManager>().GetAssetsUrl("Graphs/g3.html");
        }
    }
}
