/*
 * Four login outcomes numbered from 0, with Success at value 2.
 */
namespace DorreRio.Helpers
{
    public enum LoginStatus
    {
        InvalidUserNameOrPassword,
        BlockedId,
        Success,
        InvalidServer
    }
}
