/*
 * A stock report line for one product at a customer: in-stock, expired and near-expiry counts,
 * gimmicks, RXStatus and RXRemarks, batch, remarks, shelf placement, location and an image. Change
 * notification comes from NotifiableDto, and only Image uses it here.
 */
using System;
using System.Runtime.CompilerServices;
using DorreRio.Models.Dtos.Base;
using DorreRio.Controls;

namespace DorreRio.Models.Dtos.Trade
{
    public class StockReportCreateDto : NotifiableDto
    {
        private ImageCreateDto image;

        /// <summary>
        /// Each new instance gets a fresh Guid at construction, and any later assignment replaces
        /// it.
        /// </summary>
        public Guid StockReportGuid { get; set; } = Guid.NewGuid();
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// The counts are nullable, so a blank entry is kept as null rather than 0.
        /// </summary>
        public int? InStock { get; set; }
        public int? ExpiredItems { get; set; }
        public int? NearExpiry { get; set; }
        public DateTime? NearExpiryDate { get; set; }
        public int? Gimmicks { get; set; }
        public int? RXStatus { get; set; }
        public string RXRemarks { get; set; }
        public string BatchNumber { get; set; }
        public string Remarks { get; set; }
        public string ShelvePlacement { get; set; }
        public LocationCreateDto Location { get; set; }
        public ImageCreateDto Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        public string AppUserEmail { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
    }
}
