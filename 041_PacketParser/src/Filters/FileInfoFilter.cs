using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Search criteria for stored files; a null criterion is not applied.
    /// </summary>
    public class FileInfoFilter
    {
        public bool? Status { get; set; }
        /// <summary>Keywords searched in the stored files; null or empty leaves the search off.</summary>
        public string SearchString { get; set; }
        public FileManagement_Parts? Part { get; set; }
    }
}
