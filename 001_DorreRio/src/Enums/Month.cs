/*
 * Calendar months numbered 1 to 12, so casting a month number such as (Month)3 yields March.
 */
namespace DorreRio.Enums
{
    public enum Month
    {
        january = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12,
    }
}
