/*
 * Maps one row of the Acc_BackupSchedule table, with a title, a connection string, a backup type,
 * a Houre value, a creation date and a backup path. Status and CreatePath are read-only, and
 * Status is not stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;

namespace JallaLio.Entities.Uploader;

[Table("Acc_BackupSchedule")]
public class BackupSchedule : IBackupSchedule
{
    [Key]
    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    [NotMapped]
    public bool Status { get; }

    [Required]
    public string Title { get; set; }

    [Required]
    public string ConnectionString { get; set; }

    public BackupType BackupType { get; set; }

    public int Houre { get; set; }

    public DateTime CreateDate { get; set; }

    [Required]
    public string BackupPath { get; set; }

    [Required]
    public string CreatePath { get; }
}
