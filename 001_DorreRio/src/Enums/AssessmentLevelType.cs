namespace DorreRio.Enums
{
    /// <summary>
    /// None is 0, so a default-initialized value reads as None, unlike the other enums shown.
    /// </summary>
    public enum AssessmentLevelType
    {
        None = 0,
        Self = 1,
        Manager = 2,
        Approver = 3
    }
}
