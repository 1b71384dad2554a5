/*
 * One schedule day for a field force address, split into morning and evening halves. Each half has
 * a contact point, area, planned and actual counts, remark, lock flag and exception, and its
 * coordinates are kept as strings. Derived read-only properties turn these into display values:
 * approval text and color, a rearranged flag, map icon colors and map positions. Only the two
 * planned-doctor counts raise PropertyChanged, through SetProperty. The other settable properties
 * and all derived values raise nothing, so a bound view sees their changes only when it reads them
 * again.
 */
using DorreRio.Enums;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.Models.Dtos.Schedule.Temp
{
    public class ScheduleDto : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the two counts that raise change notifications.
        /// </summary>
        private int morningPlannedDoctors;
        private int eveningPlannedDoctors;

        public Guid? ScheduleGuid { get; set; }
        public int LogId { get; set; } 
        public string FieldForceEmailAddress { get; set; }
        public DateTime ScheduleDate { get; set; }
        /// <summary>
        /// Read by IsReArranged, which compares it with ScheduleDate.
        /// </summary>
        public DateTime? OldScheduleDate { get; set; }
        public int ScheduleNo { get; set; }
        public string VisitTypeCode { get; set; }
        public string VisitTypeName { get; set; }
        public string DistanceCode { get; set; }
        public Guid? DistanceGuid { get; set; }
        public string DistanceName { get; set; }
        public Guid? VisitPurposeGuid { get; set; }
        public string MorningContactPoint { get; set; }
        /// <summary>
        /// Coordinates are strings. The map icon colors check only the latitude for null or empty,
        /// while the position properties pass both strings on for conversion.
        /// </summary>
        public string MorningContactPointLatitude { get; set; }
        public string MorningContactPointLongitude { get; set; }
        public Guid? MorningGuid { get; set; }
        public string MorningSeniorAccompaniedCode { get; set; }
        public string MorningSeniorAccompaniedName { get; set; }
        public string MorningArea { get; set; }
        public string MorningVisitTime { get; set; }
        /// <summary>
        /// Goes through SetProperty, so assigning the same count again raises no event; assigning 3
        /// over 2 raises PropertyChanged named MorningPlannedDoctors.
        /// </summary>
        public int MorningPlannedDoctors
        {
            get => morningPlannedDoctors;
            set => SetProperty(ref morningPlannedDoctors, value);
        }
        public int MorningActual { get; set; }
        public string MorningRemark { get; set; }
        /// <summary>
        /// Either lock flag makes ApprovalText read "Completed" whatever the ApprovalState.
        /// </summary>
        public bool IsMorningLocked { get; set; }
        public string MorningJointFieldForceCode { get; set; }
        public string MorningExceptionCode { get; set; }
        public string MorningExceptionName { get; set; }
        public string MorningExceptionLatitude { get; set; }
        public string MorningExceptionLongitude { get; set; }
        public Guid? EveningGuid { get; set; }
        public string EveningContactPoint { get; set; }
        public string EveningContactPointLatitude { get; set; }
        public string EveningContactPointLongitude { get; set; }
        public string EveningSeniorAccompaniedCode { get; set; }
        public string EveningSeniorAccompaniedName { get; set; }
        public string EveningArea { get; set; }
        public string EveningVisitTime { get; set; }
        public int EveningPlannedDoctors
        {
            get => eveningPlannedDoctors;
            set => SetProperty(ref eveningPlannedDoctors, value);
        }
        public int EveningActual { get; set; }
        public string EveningRemark { get; set; }
        public bool IsEveningLocked { get; set; }
        public string EveningJointFieldForceCode { get; set; }
        public string EveningExceptionCode { get; set; }
        public string EveningExceptionName { get; set; }
        public string EveningExceptionLatitude { get; set; }
        public string EveningExceptionLongitude { get; set; }
        public DateTime UpdatedAt { get; set; }
        public DateTime CalculatedUpdatedAt { get; set; }

        public ScheduleApprovalState ApprovalState { get; set; }
        /// <summary>
        /// Computed on each read, and a lock on either half takes precedence: IsEveningLocked true
        /// with ApprovalState Rejected gives "Completed". Otherwise each of the four named states
        /// maps to its own text, and any other value gives "Unknown".
        /// </summary>
        public string ApprovalText
        {
            get
            {
                if (this.IsMorningLocked || this.IsEveningLocked)
                    return "Completed";

                return ApprovalState switch
                {
                    ScheduleApprovalState.Approved => "Approved",
                    ScheduleApprovalState.Rejected => "Rejected",
                    ScheduleApprovalState.Pending => "Approval Required",
                    ScheduleApprovalState.Draft => "Draft",
                    _ => "Unknown"
                };
            }
        }

        /// <summary>
        /// Follows ApprovalState only and ignores the lock flags, so a locked schedule shows
        /// "Completed" in the color of its state. Rejected and Approved each have their own color,
        /// while Pending, Draft and any other value share the default.
        /// </summary>
        public Color ApprovalTextColor
        {
            get
            {
                switch (ApprovalState)
                {
                    case ScheduleApprovalState.Rejected:
                        return Color.FromHex("#F44336");
                    case ScheduleApprovalState.Approved:
                        return Color.FromHex("#1cb83a");
                    default:
                        return Color.FromHex("#eb9834");
                }
            }
        }

        /// <summary>
        /// True when there is an old date and it differs from ScheduleDate. For
        /// example, old 5 March and new 7 March gives true, and equal dates give false. The
        /// comparison includes the time of day.
        /// </summary>
        public bool IsReArranged
        {
            get
            {
                DateTime? oldScheduleDate = this.OldScheduleDate;
                DateTime newScheduleDate = this.ScheduleDate;

                // A missing old date counts as not rearranged.
                if (!oldScheduleDate.HasValue)
                    return false;

                return (!oldScheduleDate.HasValue) ? false : oldScheduleDate.GetValueOrDefault() != newScheduleDate;
            }
        }

        public Guid? ApprovedByGuid { get; set; }
        public int? ApprovedByLevelCode { get; set; }

        /// <summary>
        /// Uses the LightGray resource when the exception latitude is null or empty and
        /// PrimaryColor otherwise. Both keys are looked up in Application.Current.Resources on
        /// every read, so they must exist there and hold Color values for the cast.
        /// </summary>
        public Color MorningExceptionMapIconColor
        {
            get
            {
                if (string.IsNullOrEmpty(MorningExceptionLatitude))
                    return (Color)Application.Current.Resources["LightGray"];
                else
                    return (Color)Application.Current.Resources["PrimaryColor"];
            }
        }

        /// <summary>
        /// Same rule as the morning version, keyed on EveningExceptionLatitude.
        /// </summary>
        public Color EveningExceptionMapIconColor
        {
            get
            {
                if (string.IsNullOrEmpty(EveningExceptionLatitude))
                    return (Color)Application.Current.Resources["LightGray"];
                else
                    return (Color)Application.Current.Resources["PrimaryColor"];
            }
        }

        /// <summary>
        /// Same rule, keyed on MorningContactPointLatitude; an empty longitude on its own does not
        /// change the color.
        /// </summary>
        public Color MorningContactPointMapIconColor
        {
            get
            {
                if (string.IsNullOrEmpty(MorningContactPointLatitude))
                    return (Color)Application.Current.Resources["LightGray"];
                else
                    return (Color)Application.Current.Resources["PrimaryColor"];
            }
        }

        /// <summary>
        /// Same rule, keyed on EveningContactPointLatitude.
        /// </summary>
        public Color EveningContactPointMapIconColor
        {
            get
            {
                if (string.IsNullOrEmpty(EveningContactPointLatitude))
                    return (Color)Application.Current.Resources["LightGray"];
                else
                    return (Color)Application.Current.Resources["PrimaryColor"];
            }
        }

        /// <summary>
        /// Each read creates a new GeoLocationService and converts the latitude and longitude
        /// strings. The result is a nullable Position, so bindings must allow for no value.
        /// </summary>
        public Position? MorningExceptionPosition => new GeoLocationService().ConvertGeoCoordinates(MorningExceptionLatitude, MorningExceptionLongitude);
        public Position? EveningExceptionPosition => new GeoLocationService().ConvertGeoCoordinates(EveningExceptionLatitude, EveningExceptionLongitude);
        public Position? MorningContactPointPosition => new GeoLocationService().ConvertGeoCoordinates(MorningContactPointLatitude, MorningContactPointLongitude);
        public Position? EveningContactPointPosition => new GeoLocationService().ConvertGeoCoordinates(EveningContactPointLatitude, EveningContactPointLongitude);

        public string ScheduleStatusText { get; set; }
        public string ScheduleStatusTextColor { get; set; }
        public bool IsEditEnabled { get; set; }

        public string MorningPlanned { get; set; }
        public string EveningPlanned { get; set; }
        public string EveningRemarks { get; set; }
        /// <summary>
        /// The selected contact point objects sit next to separate nullable Guid properties, and
        /// nothing in this class keeps the two in step.
        /// </summary>
        public ContactPointDto MorningSelectedContactPoint { get; set; }
        public ContactPointDto EveningSelectedContactPoint { get; set; }        
        public Guid? MorningSelectedContactPointGuid { get; set; }
        public Guid? EveningSelectedContactPointGuid { get; set; }        

        /// <summary>
        /// Returns false and changes nothing when EqualityComparer&lt;T&gt;.Default calls the
        /// values equal. Otherwise it stores the value, runs onChanged, then raises PropertyChanged
        /// with the caller's property name supplied by CallerMemberName.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copies the handler into a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a null reference.
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
