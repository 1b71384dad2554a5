// Stand-in for the Xamarin.CommunityToolkit package: showing popups through INavigation.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, BasePopup popup)
        {
            popup.Show(CurrentPage(navigation));
        }

        public static Task<T> ShowPopupAsync<T>(this INavigation navigation, Popup<T> popup)
        {
            popup.Show(CurrentPage(navigation));
            return popup.Result;
        }

        private static Page CurrentPage(INavigation navigation)
        {
            // Topmost modal page, else the top of the navigation stack, else the page the main
            // page (a Shell's current page) shows.
            var mainPage = Application.Current?.MainPage;
            return navigation.ModalStack.LastOrDefault(p => p != null)
                ?? navigation.NavigationStack.LastOrDefault(p => p != null)
                ?? (mainPage as Shell)?.CurrentPage
                ?? mainPage;
        }
    }
}
