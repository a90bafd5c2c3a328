using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A scheduled backup of one database: its title, connection string, hour and target folder.
    /// CreatePath is the folder the backups go to, when it exists.
    /// </summary>
    public interface IBackupSchedule : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Title { get; set; }
        string ConnectionString { get; set; }
        int Houre { get; set; }
        DateTime CreateDate { get; set; }
        string BackupPath { get; set; }
        string CreatePath { get; }
    }
}
