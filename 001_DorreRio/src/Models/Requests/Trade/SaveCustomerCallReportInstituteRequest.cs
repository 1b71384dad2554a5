/*
 * Institute call report holding the customer, optional department and project links, feedback, an
 * image, a location and product lines. There are no attributes, so JSON keys match the property
 * names.
 */
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveCustomerCallReportInstituteRequest
    {
        public Guid Guid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public Guid? DepartmentWithPersonGuid { get; set; }

        public Guid? ProjectGuid { get; set; }

        public string SeniorAccompaniedCode { get; set; }

        public string RemarksCode { get; set; }

        public string WorkPurpose { get; set; }

        public string FeedBack { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }

        public DateTime CalculatedCreatedMobileDatetime { get; set; }

        /// <summary>
        /// The nested image writes its Guid under the key guid with either serializer, because of
        /// SaveImageRequest's two attributes.
        /// </summary>
        public SaveImageRequest Image { get; set; }

        public SaveLocationRequest Location { get; set; }

        /// <summary>
        /// Null unless assigned; each item links back through its CustomerCallReportInstituteGuid.
        /// </summary>
        public IEnumerable<SaveCustomerCallReportInstituteProductRequest> CustomerCallReportInstituteProduct { get; set; }
    }
}
