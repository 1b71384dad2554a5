/*
 * Runs app startup when this page is built: it sets up the dependency container, opens the
 * database file, then starts navigation, and reports any failure to App Center and in an error
 * dialog.
 */
using System;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntermediatePage
    {
        public IntermediatePage()
        {
            InitializeComponent();
            // Not awaited, because a constructor cannot await, so the constructor returns while
            // startup goes on; its errors are caught inside.
            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            try
            {
                // Must run first, because every Resolve call below depends on the container.
                AppContainer.Initialize();

                var path = AppContainer.Resolve<IFilePathService>().GetPersonalFolderPath("DorreRioSqlite") + ".db3";

                await AppContainer.Resolve<IDatabaseService>().InitializeAsync(path);

                await AppContainer.Resolve<INavigationService>().InitializeAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await AppContainer.Resolve<IDialogService>().ShowError("Unable to initialize Application", "Critical Error", "Ok", null)
                    .ConfigureAwait(false);
            }
        }
    }
}
