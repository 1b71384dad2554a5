/*
 * Lists one doctor with visit dates, morning and evening coordinates, an entry count and display
 * values such as a map color and a combined summary line.
 */
using DorreRio.Enums;
using System;
using Xamarin.Forms;

namespace DorreRio.Models.Dtos
{
    public class DoctorWithSampleCountDto
    {
        public string DoctorCode { get; set; }
        public string UserEmail { get; set; }
        public string DoctorName { get; set; }
        public string Class { get; set; }
        public string Specialty { get; set; }
        public string NextVisitDate { get; set; }
        public DateTime? LastVisitDate { get; set; }
        public string WorkingArea { get; set; }
        public bool IsActive { get; set; }
        public ExceptionNavigateTo NavigateTo { get; set; }
        /// <summary>
        /// The morning and evening coordinate pairs are nullable doubles, so a missing position is
        /// null rather than 0,0.
        /// </summary>
        public double? MorningLatitude { get; set; }
        public double? MorningLongitude { get; set; }
        public double? EveningLatitude { get; set; }
        public double? EveningLongitude { get; set; }
        public DateTime UpdatedAt { get; set; }
        public int EntriesCount { get; set; }

        /// <summary>
        /// Defaults to Color.Black until a color is assigned.
        /// </summary>
        public Color MapColor { get; set; } = Color.Black;
        /// <summary>
        /// Built on each read in the current culture; LastVisitDate uses dd-MMM-yyyy, and a null
        /// date leaves an empty slot, as in "D1, A, S1, , W1".
        /// </summary>
        public string CombinedString { get => $"{DoctorCode}, {Class}, {Specialty}, {LastVisitDate:dd-MMM-yyyy}, {WorkingArea}"; }
        public ScheduleDetailType? ScheduleDetailType { get; set; }
        public bool IsWithinRadius { get; set; }
    }
}
