/*
 * Popup page built on PopupBasePage whose layout comes entirely from its compiled XAML, loaded at
 * construction.
 */
using DorreRio.Views.Base;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class KeyPerformanceIndicatorValuePopup : PopupBasePage
{
    public KeyPerformanceIndicatorValuePopup()
    {
        // Named XAML elements stay null until this call runs.
        InitializeComponent();
    }
}
