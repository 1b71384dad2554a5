/*
 * Saves a report for a customer with installation and shelf type, an optional unit type Guid and
 * quantity, feedback, before and after images, the location and two creation timestamps.
 */
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SavePPOSMRequest
    {
        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string InstallationType { get; set; }
        public string ShelfType { get; set; }
        public Guid? TypeOfUnitGuid { get; set; }
        public int? Quantity { get; set; }
        public string FeedBack { get; set; }
        /// <summary>
        /// PreImage and PostImage are separate SaveImageRequest objects, one for each image.
        /// </summary>
        public SaveImageRequest PreImage { get; set; }
        public SaveImageRequest PostImage { get; set; }
        public SaveLocationRequest Location { get; set; }
        public DateTime CreatedMobileDateTime { get; set; }
        public DateTime CalculatedCreatedMobileDateTime { get; set; }
    }
}
