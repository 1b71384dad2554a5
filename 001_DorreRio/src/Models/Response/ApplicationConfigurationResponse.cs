/*
 * Bundles the settings the app gets from configuration. These are feature switches, limits and
 * radii, endpoint URIs, role labels and the application type. Every bool defaults to false, so a
 * flag missing from the data stays off. Numeric members default to zero, and the only nullable
 * number is ProductSampleValue. Strings and URIs default to null. The only member that starts
 * filled is the list of call report location bands.
 */
using System;
using System.Collections.Generic;
using DorreRio.Enums;

namespace DorreRio.Models.Response
{
    public class ApplicationConfigurationResponse
    {
        /// <summary>
        /// Starts with two bands, range 10 and range 50, each with a color string. They stay in
        /// place whenever an instance is built and this property is never assigned. Nothing here
        /// sorts, validates or merges the bands.
        /// </summary>
        public IEnumerable<CallReportLocationConfigurationResponse> CallReportLocationConfig { get; set; }
            = new List<CallReportLocationConfigurationResponse>
            {
                new CallReportLocationConfigurationResponse
                {
                    Range = 10,
                    Color = "#00FF00"
                },
                new CallReportLocationConfigurationResponse
                {
                    Range = 50,
                    Color = "#FFFF00"
                },
            };

        /// <summary>
        /// This is a plain int, while GpsTimeSec below is a string, so any numeric use of
        /// GpsTimeSec needs parsing.
        /// </summary>
        public int ServerTimeOffsetAllowed { get; set; }

        public string GpsTimeSec { get; set; }

        /// <summary>
        /// The maximum, base and step radius are independent doubles. Nothing in this class makes
        /// the base smaller than the maximum or the step positive.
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

        public bool IsExpenseEnabled { get; set; }

        public bool IsNotificationEnabled { get; set; }

        public bool IsMapDoctorEnabled { get; set; }

        public bool IsMapFieldforceEnabled { get; set; }

        public bool IsPasswordEnabled { get; set; }

        public bool IsSyncEnabled { get; set; }

        public bool IsPdfEnabled { get; set; }

        public bool IsVideoEnabled { get; set; }

        public bool IsTopBrickSaleEnabled { get; set; }
        public bool IsTopCustomerSaleEnabled { get; set; }
        public bool IsTopDoctorSaleEnabled { get; set; }

        public bool IsDoctorManagementEnabled { get; set; }

        public bool CustomerManagement { get; set; }

        public bool IsScheduleMapEnabled { get; set; }

        public bool IsContactPointEnabled { get; set; }

        #region New Schedule Configuration

        /// <summary>
        /// These schedule switches follow the same rule as the flags above: absent means false.
        /// </summary>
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

        #endregion

        public bool TradeOrderItemVisible { get; set; }

        /// <summary>
        /// The name resembles TradeOrderItemVisible, but this member is a string rather than a
        /// bool.
        /// </summary>
        public string TradeItemVisible { get; set; }

        public int ScheduleDoctorAddLimit { get; set; }

        public bool IsKPIEnabled { get; set; }

        public bool IsTradeEnabled { get; set; }

        /// <summary>
        /// A null value here means no sample value was supplied, which is different from zero.
        /// </summary>
        public int? ProductSampleValue { get; set; }
        
        public Uri ApiUri { get; set; }
        
        public Uri ApiUriVNext { get; set; }
        
        /// <summary>
        /// Tso, Dsm, Rsm and Nsm are free strings with no defaults.
        /// </summary>
        public string Tso { get; set; }
        
        public string Dsm { get; set; }
        
        public string Rsm { get; set; }
        
        public string Nsm { get; set; }

        /// <summary>
        /// Defaults to the enum's zero value when no value is set.
        /// </summary>
        public ApplicationType ApplicationType { get; set; }
    }
}
