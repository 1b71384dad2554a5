/*
 * Bundles optional minimum, maximum and selected dates; nothing here enforces their order.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class DatePickerDto
    {
        public DateTime? MaximumDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public DateTime? SelectedDate { get; set; }
    }
}
