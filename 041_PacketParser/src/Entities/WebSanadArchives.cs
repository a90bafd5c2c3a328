/*
 * Carries one archived file with its document link, price and delivery state as plain data, with
 * no methods. AsType together with AsGuid locates the owning document, and Data holds the whole
 * file as bytes in memory.
 */
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A file archived with a document (sanad), as it travels between client and server.
    /// </summary>
    public class WebSanadArchives : Serializable<WebSanadArchives>, ISanadArchives
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public byte[] Data { get; set; }
        public Decimal Price { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Status is set to true at construction, so a payload that leaves it out still reads back
        /// as true.
        /// </summary>
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DeliveryDate { get; set; }
    }
}
