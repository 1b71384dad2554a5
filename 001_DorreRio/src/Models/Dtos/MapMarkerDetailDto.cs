/*
 * Pairs a marker title with a map Position. The parameterless constructor leaves Title null and
 * Position at its default, while the second constructor sets both at once.
 */
using DorreRio.Models.Dtos.Base;
using Xamarin.Forms.Maps;

namespace DorreRio.Models.Dtos
{
    public class MapMarkerDetailDto
    {
        public string Title { get; set; }

        public Position Position { get; set; }

        public MapMarkerDetailDto()
        {

        }

        public MapMarkerDetailDto(string title, Position position)
        {
            Title = title;
            Position = position;
        }
    }
}
