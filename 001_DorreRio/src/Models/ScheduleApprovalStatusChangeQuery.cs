/*
 * Turns a schedule approval change into text fragments ready to splice into query text. Each
 * Formated property reads the raw values at the moment it is called. A nullable value renders as
 * the bare word null, and a present value renders as a single-quoted literal. The year-month text
 * falls back to the current local time when no schedule date is set.
 */
using DorreRio.Enums;
using System;
using System.Globalization;

namespace DorreRio.Models
{
    public class ScheduleApprovalStatusChangeQuery
    {
        public int ScheduleNo { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public string FieldForceEmailAddress { get; set; }
        public ScheduleApprovalState ApprovalState { get; set; }
        public Guid? ApprovedByGuid { get; set; }
        public string ApprovedByLevelCode { get; set; }


        public string FormatedApprovedStage
        {
            get
            {
                // The starting "0" is replaced in every branch of the switch below.
                var formatedApprovedStage = "0";

                // Pending maps to "2", Rejected to "3" and Approved to "4". Any other enum value
                // goes to "1".
                switch (ApprovalState)
                {
                    case ScheduleApprovalState.Pending:
                        formatedApprovedStage = "2";
                        break;
                    case ScheduleApprovalState.Rejected:
                        formatedApprovedStage = "3";
                        break;
                    case ScheduleApprovalState.Approved:
                        formatedApprovedStage = "4";
                        break;
                    default:
                        formatedApprovedStage = "1";
                        break;
                }

                return formatedApprovedStage;
            }
        }

        public string FormatedApprovedByGuid
        {
            get
            {
                if (ApprovedByGuid == null)
                {
                    // Gives unquoted null, so the surrounding text receives a null value and not
                    // the string 'null'.
                    return "null";
                }

                return $"'{ApprovedByGuid}'";
            }
        }

        public string FormatedApprovedByLevelCode
        {
            get
            {
                if (ApprovedByLevelCode == null)
                {
                    return "null";
                }

                // Embedded single quotes are doubled inside the quotes. For example, A'B becomes
                // 'A''B'.
                return $"'{ApprovedByLevelCode.Replace("'", "''")}'";
            }
        }

        public string FormatedDateTimeYearMonth
        {
            get
            {
                // Uses the invariant culture with the pattern yyyy-MM, so local calendar settings
                // cannot change the digits. Without a ScheduleDate, the result follows
                // DateTime.Now.
                return (ScheduleDate ?? DateTime.Now).ToString("yyyy-MM", CultureInfo.InvariantCulture);
            }
        }
    }
}
