/*
 * Counts field-force attendance in three layers. Each person has a Morning, an Evening and an
 * Exception detail, each detail splits into in-range and out-of-range counts, and each range
 * splits into planned and unplanned. Totals are computed on every read and cannot be set, so only
 * Planned and UnPlanned are stored.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class FieldForceAttendanceDto
    {
        public string FieldForceName { get; set; }

        public string FieldForceCode { get; set; }

        public string FieldForceLevelCode { get; set; }

        /// <summary>
        /// All three details start as fresh instances, so every count starts at zero and is never
        /// null.
        /// </summary>
        public FieldForceAttendanceDetailDto Morning { get; set; } = new FieldForceAttendanceDetailDto();

        public FieldForceAttendanceDetailDto Evening { get; set; } = new FieldForceAttendanceDetailDto();

        public FieldForceAttendanceDetailDto Exception { get; set; } = new FieldForceAttendanceDetailDto();
    }

    public class FieldForceAttendanceDetailDto
    {
        /// <summary>
        /// Sums the two range totals. For example, InRange 3 planned plus 1 unplanned gives 4 and
        /// OutRange 2 plus 0 gives 2, so Total is 6.
        /// </summary>
        public int Total => InRange.Total + OutRange.Total;
        
        public FieldForceAttendanceRangeDto InRange { get; set; } = new FieldForceAttendanceRangeDto();
        
        public FieldForceAttendanceRangeDto OutRange { get; set; } = new FieldForceAttendanceRangeDto();
    }

    public class FieldForceAttendanceRangeDto
    {
        public int Planned { get; set; }

        public int UnPlanned { get; set; }

        /// <summary>
        /// Computed on read, so it always matches the two stored counts: Planned 3 and UnPlanned 1
        /// give 4.
        /// </summary>
        public int Total => Planned + UnPlanned;
    }
}
