/*
 * SQLite row in TradeCustomerSurvey with a survey of one trade customer. It holds the contact
 * person, phone and email, education, designation, diploma flag, license, worker count, and up to
 * five nearby doctors with their specialities. It also stores position with a mock-location flag,
 * address, and raw and calculated mobile times.
 */
using System;
using SQLite;

namespace DorreRio.Entities.Trade
{
    [Table("TradeCustomerSurvey")]
    public class TradeCustomerSurveyEntity
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique]
        public Guid Guid { get; set; }

        public string UserEmail { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName { get; set; }

        public string NameOfPerson { get; set; }

        public string ContactNo { get; set; }

        public string CustomerEmailAddress { get; set; }

        public string Education { get; set; }

        public string Designation { get; set; }

        /// <summary>
        /// Stored as an int, not a bool, so the column accepts any integer.
        /// </summary>
        public int IsDiplomaHolder { get; set; }

        public string LicenseNo { get; set; }

        /// <summary>
        /// Nullable, so an unanswered worker count stays NULL instead of 0.
        /// </summary>
        public int? NoOfWorker { get; set; }

        /// <summary>
        /// Five fixed name and speciality pairs take the place of a child table, so at most five
        /// nearby doctors fit in one survey.
        /// </summary>
        public string NearByDoctor1 { get; set; }
        public string NearByDoctorSpeciality1 { get; set; }
        public string NearByDoctor2 { get; set; }
        public string NearByDoctorSpeciality2 { get; set; }
        public string NearByDoctor3 { get; set; }
        public string NearByDoctorSpeciality3 { get; set; }
        public string NearByDoctor4 { get; set; }
        public string NearByDoctorSpeciality4 { get; set; }
        public string NearByDoctor5 { get; set; }
        public string NearByDoctorSpeciality5 { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public bool? IsMockLocation { get; set; }

        public string Address { get; set; }

        public DateTime CreatedMobileDatetime { get; set; }

        public DateTime CalculatedCreatedMobileDatetime { get; set; }

    }
}
