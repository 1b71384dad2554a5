/*
 * Holds a configuration_tbl row of feature flags, reporting radii, schedule limits and API
 * addresses, stored through sqlite-net. It links to AuthenticationEntity by UserId. It also owns a
 * list of CallReportLocationConfigurationEntity rows, and each of those rows points back to it
 * through its ApplicationConfigurationId. The list is not a column: SQLiteNetExtensions fills and
 * saves it only through its WithChildren calls.
 */
using System;
using System.Collections.Generic;

using DorreRio.Enums;

using SQLite;

using SQLiteNetExtensions.Attributes;

namespace DorreRio.Entities
{
    [Table("configuration_tbl")]
    public class ApplicationConfigurationEntity
    {
        /// <summary>
        /// This is null on a new object, and the auto-increment column supplies the value on
        /// insert. The child location rows refer to that value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? ApplicationConfigurationId { get; set; } = null;

        /// <summary>
        /// This is the foreign key to AuthenticationEntity. SQLiteNetExtensions matches it against
        /// a user's key to resolve that user's OneToOne ApplicationConfiguration. While it is null,
        /// no user is linked.
        /// </summary>
        [ForeignKey(typeof(AuthenticationEntity))]
        public int? UserId { get; set; } = null;
        public int ServerTimeOffsetAllowed { get; set; } = 0;
        public string GpsTimeSec { get; set; }

        public double ReportingDoctorMaxRadius { get; set; }

        public double ReportingDoctorRadius { get; set; }

        public double ReportingDoctorRadiusStep { get; set; }

        public bool IsDashboardEnabled { get; set; }
        public bool IsProductCopyForTrade { get; set; }
        public bool IsGeoLocationEnabled { get; set; }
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
        /// <summary>
        /// These three flags are set explicitly to false, which is already the bool default. A new
        /// object therefore holds the same values as it would without these initialisers.
        /// </summary>
        public bool IsTopBrickSaleEnabled { get; set; } = false;
        public bool IsTopCustomerSaleEnabled { get; set; } = false;
        public bool IsTopDoctorSaleEnabled { get; set; } = false;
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
        /// Because this is nullable, a row can hold no sample value at all, which is different from
        /// holding 0.
        /// </summary>
        public int? ProductSampleValue { get; set; }
        public bool IsKPIEnabled { get; set; }
        public bool IsTradeEnabled { get; set; }
        /// <summary>
        /// sqlite-net stores Uri properties as text and builds them back into Uri objects when it
        /// reads the row.
        /// </summary>
        public Uri ApiUri { get; set; }
        public Uri ApiUriVNext { get; set; }
        public string Tso { get; set; }
        public string Dsm { get; set; }
        public string Rsm { get; set; }
        public string Nsm { get; set; }
        public string TradeItemVisible { get; set; }
        public bool TradeOrderItemVisible { get; set; }
        /// <summary>
        /// sqlite-net stores an enum as its integer value unless the enum is marked StoreAsText.
        /// Renumbering the ApplicationType members would therefore change what existing rows mean.
        /// </summary>
        public ApplicationType ApplicationType { get; set; }

        /// <summary>
        /// CascadeOperation.All makes SQLiteNetExtensions carry reads, inserts and deletes from
        /// this configuration down to its location rows. Those rows are matched by their
        /// ApplicationConfigurationId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<CallReportLocationConfigurationEntity> CallReportLocationConfig { get; set; }
    }
}
