/*
 * Holds one scheduled doctor row together with its visit details and optional morning and evening
 * coordinates. It adds two computed values for display. One is a map icon color, taken from the
 * running application's resources. The other is a single comma-joined summary line.
 */
using DorreRio.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.Models
{
    public class ScheduleDoctorQueryResult
    {
        public Guid? ScheduleDoctorGuid { get; set; }
        public int ScheduleLogId { get; set; }
        public string DoctorCode { get; set; }
        public string DoctorName { get; set; }
        public string Specialty { get; set; }
        public string Class { get; set; }
        public DateTime? LastVisitDate { get; set; }
        public string WorkingArea { get; set; }
        public double? MorningLatitude { get; set; }
        public double? MorningLongitude { get; set; }
        public double? EveningLatitude { get; set; }
        public double? EveningLongitude { get; set; }
        public ScheduleDetailType ScheduleDetailType { get; set; }

        public Color MapIconColor
        {
            get
            {
                // A pin counts as located only when both latitude and longitude of the same
                // session are present. A morning latitude paired only with an evening longitude
                // still gives LightGray.
                if ((MorningLatitude != null && MorningLongitude != null)
                    || (EveningLatitude != null && EveningLongitude != null))
                {
                    // Casts the resource straight to Color, so the PrimaryColor and LightGray keys
                    // must hold Color values.
                    return (Color)Application.Current.Resources["PrimaryColor"];
                }

                return (Color)Application.Current.Resources["LightGray"];
            }
        }

        public string CombinedString
        {
            get
            {
                // A null LastVisitDate leaves an empty slot. For example, D1, A, Surgery, , Area1.
                return $"{DoctorCode}, {Class}, {Specialty}, {LastVisitDate:dd-MM-yyyy}, {WorkingArea}";
            }
        }
    }
}
