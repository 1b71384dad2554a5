/*
 * Holds a user's ids, level code, name, email and password strings. It also has active, deleted
 * and banned flags, all defaulting to false.
 */
using System;

namespace DorreRio.Models
{
    public class UserDto
    {
        public int AppUserId { get; set; }
        public Guid Uuid { get; set; }
        public string LevelCode { get; set; }
        public string Username { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsBanned { get; set; }
    }
}
