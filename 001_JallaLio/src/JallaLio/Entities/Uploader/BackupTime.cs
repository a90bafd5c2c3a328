/*
 * Stores a DayOfWeek and a DateTime under a ParentId, mapped to Acc_BackupTime. Status and Time
 * are NotMapped and have no setter, so they stay at their default values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader
{
  [Table("Acc_BackupTime")]
  public class BackupTime : IBackupTime
  {
    [System.ComponentModel.DataAnnotations.Key]
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public bool Status { get; }
    public Guid ParentId { get; set; }
    public DayOfWeek DayOfWeek { get; set; }
    public DateTime DateTime { get; set; }
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public TimeSpan Time { get; }
  }
}
