/*
 * Maps a file record to Acc_FileInfoReTryDownload with the same file fields as FileInfo but no
 * delivery fields. It adds ReTryCount and NextTryCount alongside the file metadata.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_FileInfoReTryDownload")]
public class FileInfoReTryDownload : Serializable<IFileInfo>, IFileInfo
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


    [NotMapped]
    public string? LocalFullPath { get; set; }
    [NotMapped]
    public string? FullPath { get; set; }

    public DateTime Modified { get; set; }

    public string? Url { get; set; }

    [Required]
    public string SubDirectory { get; set; } = "";

    /// <summary>
    /// Unlike in FileInfo, the bytes and compression mode are not columns here, so content set on
    /// this object is never saved.
    /// </summary>
    [NotMapped]
    public byte[]? FileContent { get; set; }

    [NotMapped]
    public ENCompressedMode CompressMode { get; set; }

    public int ReTryCount { get; set; }
    /// <summary>
    /// Holds a DateTime, not a count, despite the name.
    /// </summary>
    public DateTime NextTryCount { get; set; }

    public string? Title { get; set; }
    public string? Description { get; set; }
}
