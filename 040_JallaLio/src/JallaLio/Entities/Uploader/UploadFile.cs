/*
 * Maps one row of the Acc_UploadFile table, describing a file that is sent in parts. It holds the
 * file's name, CRC, URL path, subdirectory, chunk bounds, part counts and retry count, and each
 * part row points back to it through the FileId in UploadFilePart.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader;

[Table("Acc_UploadFile")]
public class UploadFile : IUploadFile
{
    [Key]
    public Guid Id { get; set; }

    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    public bool Status { get; set; } = true;
    /// <summary>
    /// InsertTime defaults to the construction time and Status defaults to true, so a new record
    /// needs neither set explicitly.
    /// </summary>
    public DateTime InsertTime { get; set; } = DateTime.Now;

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
}
