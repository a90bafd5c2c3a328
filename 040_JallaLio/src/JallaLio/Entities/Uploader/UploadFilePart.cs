/*
 * Maps one row of the Acc_UploadFilePart table, holding one chunk of bytes for the file named by
 * FileId, along with its retry state and a sent flag.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Uploader;

[Table("Acc_UploadFilePart")]
public class UploadFilePart : IUploadFilePart
{
    public Guid Guid { get; set; }

    public DateTime Modified { get; set; }

    public bool Status { get; set; } = true;

    /// <summary>
    /// Order is the primary key and is generated by the database as an identity, so rows get
    /// increasing values in insertion order. Guid is not the key.
    /// </summary>
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public long Order { get; set; }

    public Guid FileId { get; set; }

    public byte[] Bytes { get; set; }

    /// <summary>
    /// NextTry starts at the construction time, so a new part is due immediately.
    /// </summary>
    public DateTime NextTry { get; set; } = DateTime.Now;

    public short RetryCount { get; set; }

    public bool IsSent { get; set; }
}
