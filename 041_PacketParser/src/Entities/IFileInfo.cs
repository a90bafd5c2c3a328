using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A file attached to a record (EntityGuid) in one part of the program: its name, folder,
    /// paths, address and, when carried, its content in the given compression.
    /// </summary>
    public interface IFileInfo : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid EntityGuid { get; set; }
        string FileName { get; set; }
        string SubDirectory { get; set; }
        FileManagement_Parts Part { get; set; }
        string FullPath { get; set; }
        string Url { get; set; }
        byte[] FileContent { get; set; }
        ENCompressedMode CompressMode { get; set; }
    }
}
