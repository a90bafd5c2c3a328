using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One part of a file being uploaded, with its retries.
    /// </summary>
    public class WebUploadFilePart : Serializable<WebUploadFilePart>, IUploadFilePart
    {
        public Int64 Order { get; set; }
        public Guid FileId { get; set; }
        public Int16 RetryCount { get; set; }
        public Boolean IsSent { get; set; }
        public DateTime NextTry { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
