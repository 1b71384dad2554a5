/*
 * Three reject reasons; values follow on from NoCash = 1, giving SufficientStock 2 and Busy 3.
 */
namespace DorreRio.Enums
{
    public enum OrderRejectReason
    {
        NoCash = 1,
        SufficientStock,
        Busy
    }
}
