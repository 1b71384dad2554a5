/*
 * Describes one miscellaneous item for System.Text.Json. It has an allowance type Guid, a default
 * amount, an optional maximum, icon details and an int IsRepeated value.
 */
using System;
using System.Text.Json.Serialization;
using Xamarin.Forms;

namespace DorreRio.Models.Response
{
    public class MiscellaneousItemResponse
    {
        [JsonPropertyName("MiscellaneousItemGuid")]
        public Guid Guid { get; set; }
        public Guid AllowanceTypeGuid { get; set; }
        public string MiscellaneousTitle { get; set; }
        [JsonPropertyName("miscellaneousDescription")]
        public string Description { get; set; }
        public int DefaultAmount { get; set; }
        /// <summary>
        /// Nullable, so it is null when the payload gives no maximum. IconColor is likewise a
        /// nullable Xamarin.Forms Color.
        /// </summary>
        public int? MaximumValue { get; set; }
        public bool IsActive { get; set; }
        public string Icon { get; set; }
        public Color? IconColor { get; set; }
        public string EmailAddress { get; set; } = string.Empty;
        public int IsRepeated { get; set; }
    }
}
