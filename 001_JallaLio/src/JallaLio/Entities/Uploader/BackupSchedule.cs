/*
 * Defines a backup schedule mapped to Acc_BackupSchedule, with Title, ConnectionString,
 * BackupType, Houre, CreateDate and BackupPath columns keyed by Guid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader
{
  [Table("Acc_BackupSchedule")]
  public class BackupSchedule : IBackupSchedule
  {
    [System.ComponentModel.DataAnnotations.Key]
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    /// <summary>
    /// Status has no setter or initializer, so it always reads false, and NotMapped keeps it out of
    /// the table.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public bool Status { get; }
    [System.ComponentModel.DataAnnotations.Required]
    public string Title { get; set; }
    [System.ComponentModel.DataAnnotations.Required]
    public string ConnectionString { get; set; }
    public BackupType BackupType { get; set; }
    public int Houre { get; set; }
    public DateTime CreateDate { get; set; }
    [System.ComponentModel.DataAnnotations.Required] public string BackupPath { get; set; }
    /// <summary>
    /// CreatePath has no setter or initializer, so it stays null on every instance.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Required] public string CreatePath { get; }
  }
}
