/*
 * Numbers the two genders from 1, so default(Gender), which is 0, matches no member.
 */
namespace DorreRio.Enums
{
    public enum Gender
    {
        Male = 1,
        Female = 2
    }
}
