/*
 * Carries context from one page to the next: the origin view model, a route, a field force person,
 * a level and an optional chosen date.
 */
using System;
using System.Collections.ObjectModel;

namespace DorreRio.Models
{
    public class PageNavigationDetails
    {
        /// <summary>
        /// A public field, not a property, unlike every other member here.
        /// </summary>
        public Type NavigatedFromVewModel = null;
		public string Route { get; set; }
		public string FieldForceEmail { get; set; }
		public string FieldForceName { get; set; }
		public string FieldForceId { get; set; }
		public string LevelCode { get; set; }
		public DateTime? SelectedDateTime { get; set; }

		/// <summary>
		/// Marked obsolete, so any use draws a compiler warning.
		/// </summary>
		[Obsolete]
		public string ViewModelIdentifier { get; set; }

        public Collection<Type> ViewModelNavigateTo { get; set; } = new Collection<Type>();
    }
}
