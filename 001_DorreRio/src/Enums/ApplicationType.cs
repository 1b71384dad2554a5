/*
 * Members are numbered 1 to 3, so a default-initialized value of 0 matches no member.
 */
namespace DorreRio.Enums
{
    public enum ApplicationType
    {
        Regular = 1,

        Chemist = 2,

        Promotional = 3
    }
}
