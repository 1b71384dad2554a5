// Stand-in for the Xamarin.CommunityToolkit package: namespaces the app imports without using
// their types. One small internal type each, so the usings compile.
namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal class ObservableObject
    {
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    internal class LocalizationResourceManager
    {
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    internal class SnackBarOptions
    {
    }
}
