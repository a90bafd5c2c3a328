using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Asks the server to put together a file that was sent in parts: PartNames are the temporary
    /// part files in the order they join, Crc is the checksum of the whole file (0 when not
    /// checked), and the result is stored under FilePart and SubDirectory as FileName.
    /// </summary>
    public class FileCommitRequestEventArgs : BaseEventArgs
    {
        public Guid FileGuid { get; set; }
        
        /// <summary>
        /// The record the file belongs to.
        /// </summary>
        public Guid EntityGuid { get; set; }
        public string FileName { get; set; }
        public string SubDirectory { get; set; }
        public FileManagement_Parts FilePart { get; set; }
        public long Crc { get; set; }
        public List<string> PartNames { get; set; } = new List<string>();

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
