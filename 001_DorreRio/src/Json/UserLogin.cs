/*
 * An email address and password pair, with no serialization renaming.
 */
namespace DorreRio.Json
{
    public class UserLogin
    {

        public string EmailAddress { get; set; }

        public string Password { get; set; }

    }
}
