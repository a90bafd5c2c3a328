using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Search criteria for stored files; a null criterion is not applied.
    /// </summary>
    public class FileInfoFilter
    {
        public bool? Status { get; set; }
        public FileManagement_Parts? Part { get; set; }
    }
}
