// Stand-in for the Android head's system resources provider: the named Label styles behind
// Device.Styles, which Xamarin.Forms asks DependencyService for when an Application is created.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            Add(resources, Device.Styles.TitleStyleKey, 24);
            Add(resources, Device.Styles.SubtitleStyleKey, 16);
            Add(resources, Device.Styles.BodyStyleKey, 14);
            Add(resources, Device.Styles.CaptionStyleKey, 12);
            Add(resources, Device.Styles.ListItemTextStyleKey, 16);
            Add(resources, Device.Styles.ListItemDetailTextStyleKey, 14);
            return resources;
        }

        private static void Add(ResourceDictionary resources, string key, double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            resources[key] = style;
        }
    }
}
