/*
 * SQLite row in TradeCustomerCallReportInstitute for one institute visit. It holds project and
 * department Guids, senior accompanied and remark codes, work purpose, feedback, an optional
 * image, position with a mock-location flag and address, and raw and calculated mobile times.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCustomerCallReportInstitute")]
    public class TradeCustomerCallReportInstituteEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Unique per report, and it carries the same name and type as the report Guid column in
        /// TradeCustomerCallReportInstituteProduct.
        /// </summary>
        [Unique]
        public Guid CustomerCallReportInstituteGuid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public Guid? ProjectGuid { get; set; }

        public Guid? DepartmentWithPersonGuid { get; set; }

        public string SeniorAccompaniedCode { get; set; }

        public string RemarksCode { get; set; }

        public string WorkPurpose { get; set; }

        public string FeedBack { get; set; }

        public Guid? ImageGuid { get; set; }

        public string ImageName { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// Nullable, so it stays null when no mock-location result was stored.
        /// </summary>
        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
