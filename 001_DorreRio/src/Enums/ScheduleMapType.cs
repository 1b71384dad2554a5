/*
 * Four schedule map kinds from 0: morning and evening exceptions, then contact points.
 */
namespace DorreRio.Enums
{
    public enum ScheduleMapType
    {
        MorningException = 0,
        EveningException = 1,
        MorningContactPoint = 2,
        EveningContactPoint = 3,
    }
}
