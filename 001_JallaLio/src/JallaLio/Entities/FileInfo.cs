/*
 * Maps a file record to the Acc_FileInfo table through data annotations, keyed by Guid. FileName
 * and SubDirectory are required columns. The two path properties have no column, while the file
 * bytes and compression mode are stored with the row, unlike in FileInfoReTryDownload.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;


[Table("Acc_FileInfo")]
public class FileInfo : Serializable<IFileInfo>, IFileInfo, IDeliverableEntity, IHasMetaData
{
    [Key]
    public Guid Guid { get; set; }
    public long Crc { get; set; }
    public long FileLen { get; set; }

    [Required]
    public string FileName { get; set; } 
    public FileManagement_Parts Part { get; set; }
    public bool Status { get; set; }
    public Guid EntityGuid { get; set; }


    /// <summary>
    /// Neither path is persisted, so any value set on them is gone once the row is read back from
    /// the database.
    /// </summary>
    [NotMapped]
    public string? LocalFullPath { get; set; }
    [NotMapped]
    public string? FullPath { get; set; }

    public DateTime Modified { get; set; }

    public string? Url { get; set; }

    /// <summary>
    /// The empty-string default means the non-nullable column gets a value even when the caller
    /// never sets one.
    /// </summary>
    [Required]
    public string SubDirectory { get; set; } = "";
    public byte[]? FileContent { get; set; }
    public ENCompressedMode CompressMode { get; set; }

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string? HostRefrenced { get; set; }

    public string MetaData { get; set; }

    [MaxLength(500)]
    public string Title { get; set; }

    public string Description { get; set; }
}
