/*
 * Holds the product and doctor click times, each paired with a separately stored calculated time.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ItemClickedStatisticDto
    {
        public DateTime ProductClickTime { get; set; }

        public DateTime CalculatedProductClickTime { get; set; }

        public DateTime DoctorClickTime { get; set; }

        public DateTime CalculatedDoctorClickTime { get; set; }
    }
}
