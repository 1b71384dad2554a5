/*
 * Saves a customer survey. It holds the contact person, contact number and email, education,
 * designation, diploma and license details, the worker count, up to five nearby doctors with their
 * specialties, the location and two creation timestamps.
 */
using System;

namespace DorreRio.Models.Requests.Trade
{
    public class SaveCustomerSurveyRequest
    {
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
        /// An int rather than a bool, so this flag is sent as a number.
        /// </summary>
        public int IsDiplomaHolder { get; set; }
        public string LicenseNo { get; set; }
        /// <summary>
        /// Nullable, so an unknown worker count stays null rather than 0.
        /// </summary>
        public int? NoOfWorker { get; set; }
        /// <summary>
        /// There are five fixed name and specialty pairs, so a sixth nearby doctor has no field.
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
        public SaveLocationRequest Location { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
    }
}
