/*
 * Trade visit statuses numbered from 1: Proceed 1, ShopClosed 2, AnyOtherEngagement 3.
 */
namespace DorreRio.Enums
{
    public enum TradeVisitStatuses
    {
        Proceed = 1,
        ShopClosed,
        AnyOtherEngagement
    }
}
