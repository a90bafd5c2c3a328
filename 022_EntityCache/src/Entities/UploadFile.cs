/*
 * Describes one file upload as a SQLite-net row keyed by Id, with Guid indexed separately. It
 * tracks the name, Crc, chunk limits, PartCount and PartSent, the URL path, subdirectory and
 * retries.
 */
namespace EntityCache.Entities
{
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;

    using SQLite;
    using System;
    using System.CodeDom.Compiler;
    public class UploadFile : IUploadFile
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        /// <summary>
        /// Indexed but not unique, so several upload rows may carry the same Guid.
        /// </summary>
        [Indexed]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public long Crc { get; set; }
        public FileManagement_Parts FileManagementParts { get; set; }
        public DateTime InsertTime { get; set; }=DateTime.Now;
       public bool Status { get; set; } = true;
        public int MinChunk { get; set; }
        public int MaxChunk { get; set; }
        public string UrlPath { get; set; }
        public int PartCount { get; set; }
        public int PartSent { get; set; }
        public string SubDirectory { get; set; }
        public short RetryCount { get; set; }
        /// <summary>
        /// Formats Modified, not InsertTime; it is computed on read and not stored.
        /// </summary>
        [Ignore]
        public string DateSh => Modified.ToPersianDate();
        public Guid EntityGuid { get; set; }
    }
}
