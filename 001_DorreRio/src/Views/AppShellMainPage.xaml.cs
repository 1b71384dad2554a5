/*
 * Xamarin.Forms page that gets its view model from the app container, binds to it, starts its
 * async initialization in the background and passes appearing and disappearing events on to it.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorreRio.Bootstrap;
using DorreRio.ViewModels;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShellMainPage : ContentPage
    {
        private readonly AppShellMainPageViewModel _viewModel;
        public AppShellMainPage()
        {
            InitializeComponent();

            _viewModel = AppContainer.Resolve<AppShellMainPageViewModel>();
            BindingContext = _viewModel;

            // Runs on a thread-pool task without awaiting, so the constructor returns before
            // InitializeAsync finishes.
            Task.Run(async () => await _viewModel.InitializeAsync().ConfigureAwait(false));

        }

        protected override void OnDisappearing()
        {
            _viewModel?.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            _viewModel?.OnAppearing();
        }

    }
}
