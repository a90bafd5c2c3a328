/*
 * Holds the backup settings in one row: every new instance has Id 1, so all writes address the
 * same primary key.
 */
using PacketParser.Entities.Interfaces;

using SQLite;

namespace EntityCache.Entities
{
    public class BackupSettings: IBackupSettings
    {
        [PrimaryKey]
        public int Id { get; set; } = 1;
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Startup { get; set; }
        public bool Zip { get; set; }
        public bool RememberMe { get; set; }
    }
}
