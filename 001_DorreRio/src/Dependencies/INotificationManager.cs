/*
 * Contract to show a notification with a title and content, get a token string, and check Play
 * Services availability.
 */
namespace DorreRio.Dependencies
{
    public interface INotificationManager
    {
        void ShowNotification(string title, string content);
        string GetToken();
        bool IsPlayServicesAvailable();
    }
}
