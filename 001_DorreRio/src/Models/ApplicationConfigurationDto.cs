/*
 * Gathers the settings that shape the app for a user: many boolean switches that turn screens and
 * scheduling options on or off, numeric limits, two API base addresses, four role labels, the
 * application type and per-report location settings. It is carried inside AuthenticationDto, so it
 * arrives with sign-in data. It holds no logic; every flag is false and every reference null until
 * assigned.
 */
using DorreRio.Enums;
using DorreRio.Models.Dtos;
using System;
using System.Collections.Generic;

namespace DorreRio.Models
{
    public class ApplicationConfigurationDto
    {
        public int ServerTimeOffsetAllowed { get; set; }
        /// <summary>
        /// Held as a string, not a number, so any caller needing a time value must parse it and
        /// handle text that does not parse.
        /// </summary>
        public string GpsTimeSec { get; set; }
		/// <summary>
		/// These three radius values are doubles with no unit stated here; their meaning comes only
		/// from the code that reads them.
		/// </summary>
		public double ReportingDoctorMaxRadius { get; set; }
		public double ReportingDoctorRadius { get; set; }
		public double ReportingDoctorRadiusStep { get; set; }
        public bool IsGeoLocationEnabled { get; set; }
        public bool IsDashboardEnabled { get; set; }
        public bool IsProductCopyForTrade { get; set; }
        public bool IsScheduleEnabled { get; set; }
        public bool IsScheduleReportingEnabled { get; set; }
        public bool IsUnscheduleReportingEnabled { get; set; }
        public bool IsExceptionEnabled { get; set; }
        public bool IsUnvisitedEnabled { get; set; }
        public bool IsProductSaleEnabled { get; set; }
        public bool IsBrandSaleEnabled { get; set; }
        public bool IsCallReportingEnabled { get; set; }
        public bool IsDoctorSummaryEnabled { get; set; }
        public bool IsCoachingEnabled { get; set; }
        public bool IsQuizEnabled { get; set; }
        public bool IsQuizAnswerShow { get; set; }
        public bool IsKPIEnabled { get; set; }
        public bool IsTradeEnabled { get; set; }
        public bool IsExpenseEnabled { get; set; }
        public bool IsNotificationEnabled { get; set; }
        public bool IsMapDoctorEnabled { get; set; }
        public bool IsMapFieldforceEnabled { get; set; }
        public bool IsPasswordEnabled { get; set; }
        public bool IsSyncEnabled { get; set; }
        public bool IsPdfEnabled { get; set; }
        public bool IsVideoEnabled { get; set; }
        /// <summary>
        /// Nullable, so null means no value was supplied, which is distinct from 0.
        /// </summary>
        public int? ProductSampleValue { get; set; }
        public bool IsTopBrickSaleEnabled { get; set; }
        public bool IsTopCustomerSaleEnabled { get; set; }
        public bool IsTopDoctorSaleEnabled { get; set; }
        public bool IsDoctorManagementEnabled { get; set; }
        public bool IsCustomerManagementEnabled { get; set; }
        public bool IsScheduleMapEnabled { get; set; }
        public bool IsContactPointEnabled { get; set; }
        public bool IsScheduleDoctorApprovalConfirmationEnabled { get; set; }
        public bool IsScheduleWorkWithEnabled { get; set; }
        public bool IsScheduleAreaEnabled { get; set; }
        public bool IsScheduleContactPointEnabled { get; set; }
        public bool IsScheduleTimeEnabled { get; set; }
        public bool IsScheduleExceptionListEnabled { get; set; }
        public bool IsScheduleCallPlannedEnabled { get; set; }
        public bool IsScheduleRemarksEnabled { get; set; }
        public bool IsScheduleFieldForceListEnabled { get; set; }
        public bool IsScheduleRearrangeButtonEnabled { get; set; }
        public int ScheduleDoctorAddLimit { get; set; }
        public int ScheduleLockedDays { get; set; }
        /// <summary>
        /// Two separate base addresses; the calling code decides which endpoints use which.
        /// </summary>
        public Uri ApiUri { get; set; }
        public Uri ApiUriVNext { get; set; }
        /// <summary>
        /// Role labels as plain strings, null unless assigned.
        /// </summary>
        public string Tso { get; set; }
		public string Dsm { get; set; }
		public string Rsm { get; set; }
		public string Nsm { get; set; }
		/// <summary>
		/// Unlike TradeOrderItemVisible below, this is a string rather than a bool.
		/// </summary>
		public string TradeItemVisible { get; set; }
		public bool TradeOrderItemVisible { get; set; }
        public ApplicationType ApplicationType { get; set; }
        /// <summary>
        /// Has no initializer, so it is null rather than empty when not supplied; check for null
        /// before enumerating.
        /// </summary>
        public IEnumerable<CallReportLocationConfigurationDto> CallReportLocationConfig { get; set; }
    }
}
