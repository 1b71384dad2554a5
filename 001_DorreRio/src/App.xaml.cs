/*
 * Starts the Xamarin.Forms app: XAML is compiled ahead of time, then at start-up App Center
 * analytics and crash reporting are turned on and IntermediatePage becomes the root page.
 */
using DorreRio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace DorreRio
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds one "platform=key" entry per OS, separated by semicolons, so App Center can choose
        /// the entry for the running platform.
        /// </summary>
        const string CodeEquality = "ios={ios-app-secret};android={android-app-secret}";
        public App()
        {
            InitializeComponent();
        }

        protected override void OnStart()
        {
            // App Center is started before MainPage is assigned, so events and crashes during
            // IntermediatePage construction are recorded.
            AppCenter.Start(CodeEquality, typeof(Analytics), typeof(Crashes));
            MainPage = new IntermediatePage();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
