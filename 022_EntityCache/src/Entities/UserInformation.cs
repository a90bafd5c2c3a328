/*
 * Stores one user's Password and UserData text as a SQLite-net row keyed by Username.
 */
using SQLite;

namespace EntityCache.Entities
{
    public class UserInformation
    {
        [PrimaryKey]
        public string Username { get; set; }
        public string Password { get; set; }
        public string UserData { get; set; }
    }
}
