namespace DorreRio.Core.Dtos
{
    // Values the Settings helper keeps as JSON in the preferences; nothing reads their members.
    public class LoginResponse
    {
    }

    public class UAPermission
    {
    }

    public class SeniorDetail
    {
    }

    public class UserProfile
    {
    }
}
