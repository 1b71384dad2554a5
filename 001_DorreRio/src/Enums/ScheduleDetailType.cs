/*
 * Schedule detail slots: Unset 1, Morning 2, Evening 3; no member is 0.
 */
namespace DorreRio.Enums
{
    public enum ScheduleDetailType
    {
        Unset = 1,
        Morning = 2,
        Evening = 3
    }
}
