/*
 * Maps one row of the Acc_BackupLog table, which records the state of one backup file: its URL,
 * path, name, message, retry count, total CRC and backup type. Id is the key. LastStateChange
 * starts at the construction time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;

namespace JallaLio.Entities.Uploader;

[Table("Acc_BackupLog")]
public class BackupLog : IBackupLog
{
    [Key] public Guid Id { get; set; }

    public Guid DPId { get; set; }

    public Guid FileId { get; set; }

    public DateTime LastBackup { get; set; }
    public BackupState Status { get; set; }

    [Required]
    public string URL { get; set; } = "";

    [Required]
    public string Path { get; set; }

    public string FileName { get; set; } = "";

    [Required]
    public string Message { get; set; }

    public short RetryCount { get; set; }

    public long TotalCrc { get; set; }
    public BackupType BackupType { get; set; }
    public DateTime LastStateChange { get; set; } = DateTime.Now;
    public bool IsDelete { get; set; }

    public bool PathExists { get; }

    public string FileSize { get; }
}
