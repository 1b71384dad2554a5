// Stand-in for Xamarin.Forms.Maps (the map control package): a marker on the map.
namespace Xamarin.Forms.Maps
{
    public enum PinType
    {
        Generic,
        SavedPin
    }

    public class Pin
    {
        public PinType Type { get; set; }

        public Position Position { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }
    }
}
