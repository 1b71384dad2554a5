/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticDoctorPlannedDatePage
    {
        #region .: CONSTRUCTORS :.
        public AnalyticDoctorPlannedDatePage()
        {
            // Builds the XAML-declared elements, which must happen before any code uses them.
            InitializeComponent();
        }
        #endregion
    }
}
