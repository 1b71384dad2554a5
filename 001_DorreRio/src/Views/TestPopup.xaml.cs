/*
 * Popup page that adds no behavior to PopupBasePage beyond building the content declared in its
 * XAML markup.
 */
using DorreRio.Views.Base;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorreRio.Views
{
    public partial class TestPopup : PopupBasePage
    {
        public TestPopup()
        {
            InitializeComponent();
        }
    }
}
