/*
 * Records one backup file, mapped to Acc_BackupLog: its URL, Path, FileName, BackupState, last
 * backup and state-change times, RetryCount, TotalCrc and a delete flag. DPId and FileId are plain
 * Guid columns stored beside the Id key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader;

[Table("Acc_BackupLog")]
public class BackupLog : IBackupLog
{
  [System.ComponentModel.DataAnnotations.Key]
  public Guid Id { get; set; }
  public Guid DPId { get; set; }
  public Guid FileId { get; set; }

  [Required]
  public string URL { get; set; } = "";
  public DateTime LastBackup { get; set; }
  public BackupState Status { get; set; }
  /// <summary>
  /// LastStateChange defaults to the creation time, so a new row has a timestamp before any state
  /// change is made.
  /// </summary>
  public DateTime LastStateChange { get; set; } = DateTime.Now;

  [Required]
  public string Path { get; set; }
  [Required]
  public string Message { get; set; }
  public short RetryCount { get; set; }

  public long TotalCrc { get; set; }
  public BackupType BackupType { get; set; }
  public bool IsDelete { get; set; }
  /// <summary>
  /// PathExists and FileSize have no setter or initializer, so they read false and null.
  /// </summary>
  public bool PathExists { get; }
  public string FileSize { get; }
  public string FileName { get; set; } = "";
}
