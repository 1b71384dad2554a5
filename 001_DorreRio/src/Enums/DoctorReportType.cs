namespace DorreRio.Enums
{
    /// <summary>
    /// Unknown is 1, so a zero default is distinct from Unknown and matches no member.
    /// </summary>
    public enum DoctorReportType
    {
        Unknown = 1,
        Unplanned = 2,
        Morning = 3,
        Evening = 4
    }
}
