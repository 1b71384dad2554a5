/*
 * A trade menu entry with a title, an active flag and target view model types; the font family and
 * icon have defaults that apply until they are set.
 */
using System;
using System.Collections.ObjectModel;

namespace DorreRio.Models.Dtos.Trade
{
    public class TradeItemDto
    {
        public string FontFamily { get; set; } = "FAR";
        public string Title { get; set; }
        public string Icon { get; set; } = "\uf4de";
        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();
        public bool IsActive { get; set; }
    }
}
