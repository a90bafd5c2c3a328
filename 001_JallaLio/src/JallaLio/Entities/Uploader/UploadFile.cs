/*
 * Tracks one file transfer mapped to Acc_UploadFile: Name, Crc, FileManagementParts, MinChunk and
 * MaxChunk, the UrlPath and SubDirectory, how many of PartCount parts have been sent, and the
 * RetryCount. Id is the key, while Guid is a separate column beside EntityGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader;

[Table("Acc_UploadFile")]
public class UploadFile : IUploadFile
{
  [System.ComponentModel.DataAnnotations.Key]
  public Guid Id { get; set; }
  public Guid Guid { get; set; }
  public DateTime Modified { get; set; }
  [Required]
  public string Name { get; set; }
  public long Crc { get; set; }
  public FileManagement_Parts FileManagementParts { get; set; }
  public int MinChunk { get; set; }
  public int MaxChunk { get; set; }
  [Required]
  public string UrlPath { get; set; }
  public int PartCount { get; set; }
  public int PartSent { get; set; }
  [Required]
  public string SubDirectory { get; set; }
  public short RetryCount { get; set; }
  public Guid EntityGuid { get; set; }
  /// <summary>
  /// New rows start with Status true and InsertTime stamped with their creation time.
  /// </summary>
  public bool Status { get; set; } = true;
  public DateTime InsertTime { get; set; } = DateTime.Now;
}
