/*
 * Order outcomes numbered from 1: Accepted 1, ShopClosed 2, Rejected 3.
 */
namespace DorreRio.Enums
{
    public enum OrderStatus
    {
        Accepted = 1,
        ShopClosed,
        Rejected
    }
}
