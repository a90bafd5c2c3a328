using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A file published for download (an update or a document): where it is, which version it is
    /// and its checksum.
    /// </summary>
    public interface IFileManagement
    {
        long CRC { get; set; }
        DateTime DateM { get; set; }
        string Description { get; set; }
        string FileName { get; set; }
        string FullURL { get; set; }
        string PageURL { get; set; }
        int PartID { get; set; }
        string Title { get; set; }
        int Version { get; set; }
        string VersionTXT { get; set; }
    }
}
