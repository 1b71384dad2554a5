/*
 * Read-side key performance record: an approval state plus a get-only set of items that starts
 * empty.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceDto
    {
        public Guid KeyPerformanceGuid { get; set; }
        public ScheduleApprovalState ApprovalState { get; set; }

        public ICollection<KeyPerformanceItemDto> KeyPerformance { get; } = new HashSet<KeyPerformanceItemDto>();
    }
}
