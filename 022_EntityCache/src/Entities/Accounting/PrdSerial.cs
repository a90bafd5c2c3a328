/*
 * SQLite-net row keyed by Guid that records a serial and guarantee code for a product, with
 * optional start and end dates, SMS settings, an IsKhoroj flag and the detail it belongs to.
 * ServerStatus and delivery fields are stored alongside.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Entities.Accounting
{
    public class PrdSerial : IPrdSerial, IDeliverableEntity
    {
        /// <summary>
        /// This private field is not mapped by SQLite-net; the PrdGuid property carries it across a
        /// save and reload.
        /// </summary>
        private Guid prdGuid;

        public Guid PrdGuid
        {
            get { return prdGuid; }
            set { prdGuid = value; }
        }

        /// <summary>
        /// GetPrdGuid and SetPrdGuid work on the same field as the PrdGuid property, so method
        /// callers and the mapper stay in agreement.
        /// </summary>
        public Guid GetPrdGuid()
        {
            return prdGuid;
        }
        public void SetPrdGuid(Guid value)
        {
            this.prdGuid = value;
        }

        public Guid DetailGuid { get; set; }
        public Guid RefrencedGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public string Serial { get; set; }
        public string GarrantyCode { get; set; }
        /// <summary>
        /// StartDate and EndDate are nullable, so a serial may have no date range.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool Sms { get; set; }
        public string SmsMob { get; set; }
        public string Description { get; set; }
        public bool IsKhoroj { get; set; }
        /// <summary>
        /// DetailType is a Document enum and is stored as an integer.
        /// </summary>
        public Document DetailType { get; set; }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
