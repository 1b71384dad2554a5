/*
 * Records a chosen product with its click time, a calculated time and an optional sample count.
 */
using System;

namespace DorreRio.Models
{
    public class SelectedProduct
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public DateTime ProductClick { get; set; }
        public DateTime CalculatedProductTime { get; set; }
        public int? SamplesCount { get; set; }
    }
}
