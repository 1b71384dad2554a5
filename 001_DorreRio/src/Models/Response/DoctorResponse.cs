/*
 * Holds one doctor as the server sends it; DoctorDto has a member of the same name and type for
 * each property here, and adds a local id, a user id, a map colour and a summary string.
 */
using System;
using DorreRio.Enums;

namespace DorreRio.Models.Response
{
    /// <summary>
    /// A doctor of the user's list as the doctor sync sends it.
    /// </summary>
    public class DoctorResponse
    {
        public Guid DoctorGuid { get; set; }
        public string DoctorCode { get; set; }
        public string UserEmail { get; set; }
        public int VisitCount { get; set; }
        public string DoctorName { get; set; }
        public string Class { get; set; }
        public string Specialty { get; set; }
        public string WorkingArea { get; set; }
        public bool IsException { get; set; }
        public ExceptionNavigateTo NavigateTo { get; set; }
        /// <summary>
        /// Both visit dates are nullable, so a doctor with no recorded visit carries null here.
        /// </summary>
        public DateTime? LastVisitDate { get; set; }
        public DateTime? NextVisitDate { get; set; }
        public ReportListView ReportListView { get; set; }
        /// <summary>
        /// The coordinates are nullable doubles, so a doctor may have only a morning or only an
        /// evening location.
        /// </summary>
        public double? MorningLatitude { get; set; }
        public double? MorningLongitude { get; set; }
        public double? EveningLatitude { get; set; }
        public double? EveningLongitude { get; set; }
        public bool IsActive { get; set; }
        public bool IsImageMandatory { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
