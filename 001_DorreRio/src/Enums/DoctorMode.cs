namespace DorreRio.Enums
{
    /// <summary>
    /// Which doctors or customers the selection page lists.
    /// </summary>
    public enum DoctorMode
    {
        AllDoctors,
        ScheduleByNextVisitDate,
        ScheduleByScheduleNo,
        UnscheduleByExcludingToday,
        UnscheduleByScheduleNo,
        TradeScheduleByScheduleNo,
        TradeUnScheduleByScheduleNo
    }
}
