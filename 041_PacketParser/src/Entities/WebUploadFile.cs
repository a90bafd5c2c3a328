/*
 * Holds the state of one file upload sent in parts, as plain data; the class has no logic, so
 * PartCount, PartSent and RetryCount change only where other code sets them.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A file being uploaded in parts, with its progress.
    /// </summary>
    public class WebUploadFile : Serializable<WebUploadFile>, IUploadFile
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Int64 Crc { get; set; }
        public FileManagement_Parts FileManagementParts { get; set; }
        public int MinChunk { get; set; }
        public int MaxChunk { get; set; }
        public string UrlPath { get; set; }
        public int PartCount { get; set; }
        /// <summary>
        /// Read with PartCount, it gives the upload's progress, for example 3 sent of 8 parts.
        /// </summary>
        public int PartSent { get; set; }
        public string SubDirectory { get; set; }
        public short RetryCount { get; set; }
        public DateTime InsertTime { get; set; }
        public Guid EntityGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
