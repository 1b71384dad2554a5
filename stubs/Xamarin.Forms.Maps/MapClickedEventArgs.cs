// Stand-in for Xamarin.Forms.Maps (the map control package): where the map was tapped.
using System;

namespace Xamarin.Forms.Maps
{
    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }
}
