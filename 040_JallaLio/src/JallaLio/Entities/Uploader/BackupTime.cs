/*
 * Maps one row of the Acc_BackupTime table, linked to its parent through ParentId and carrying a
 * DayOfWeek and a DateTime. Time and Status are read-only and not stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;

namespace JallaLio.Entities.Uploader;

[Table("Acc_BackupTime")]
public class BackupTime : IBackupTime
{
    [Key]
    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    [NotMapped]
    public bool Status { get; }

    public Guid ParentId { get; set; }
    public DayOfWeek DayOfWeek { get; set; }
    public DateTime DateTime { get; set; }

    [NotMapped] public TimeSpan Time { get; }
}
