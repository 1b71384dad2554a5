/*
 * Distinguishes the primary image, value 0, from the secondary image, value 1.
 */
namespace DorreRio.Enums
{
    public enum PPOSMImageTypes
    {
        PrimaryImage = 0 , 
        SecondaryImage
    }
}
