/*
 * Stores one chunk of bytes as a SQLite-net row, with FileId indexed so the parts with the same
 * FileId can be fetched together. IsSent, RetryCount and NextTry track its sending.
 */
namespace EntityCache.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using SQLite;
    public class UploadFilePart: IUploadFilePart
    {
        [Indexed]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// SQLite assigns an increasing value on insert and SQLite-net writes it back here, so
        /// ordering by Order gives insertion order.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Order { get; set; }
        [Indexed]
        public Guid FileId { get; set; }
        public byte[] Bytes { get; set; }

        public short  RetryCount { get; set; }
        public bool IsSent { get; set; }
        public bool Status { get; set; } = true;
        public DateTime NextTry { get; set; }=DateTime.Now;
    }
}
