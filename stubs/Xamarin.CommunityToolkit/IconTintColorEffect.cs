// Stand-in for the Xamarin.CommunityToolkit package: the icon tint colour, kept as an attached
// property (nothing draws it here).
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), default(Color));
    }
}
