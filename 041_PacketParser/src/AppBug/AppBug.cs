using System;
using PacketParser.Entities;

namespace PacketParser.AppBug
{
    /// <summary>
    /// A known bug of one version of a program part (the main server's CLSLAppLog reads and saves them): whether
    /// the version has it, its description and title, when it was recorded, and how far its fix is.
    /// </summary>
    public class AppBug
    {
        public Guid Guid { get; set; }
        public FileManagement_Parts PartID { get; set; }
        public long Version { get; set; }
        public bool HasBug { get; set; }
        public string BugDesc { get; set; }
        public string Title { get; set; }
        public DateTime DateInsert { get; set; }
        public DateTime Modified { get; set; }
        public int MangmentID { get; set; }
        public BugsFixStatus BugFixStatus { get; set; }
        public Guid CashierGuid { get; set; }
    }
}
