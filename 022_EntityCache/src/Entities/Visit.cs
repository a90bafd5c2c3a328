/*
 * Stores one visit as a SQLite-net row keyed by Guid, with schedule dates, a completion flag,
 * serialized ticket Guids and data, and delivery-tracking fields. FromString turns JSON text into
 * whatever type the caller asks for.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities
{
    public class Visit : Serializable<IVisit>, IVisit, IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime ScheduledDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime CreationdDate { get; set; }
        public string Description { get; set; }
        public int VisitNo { get; set; }
        public bool VisitIsCompleted { get; set; }
        public string SerializedTicketGuids { get; set; }
        /// <summary>
        /// Unique index: inserting a second row with identical SerializedData text fails, though
        /// SQLite lets several rows hold null.
        /// </summary>
        [Indexed(Unique = true)]
        public string SerializedData { get; set; }

        /// <summary>
        /// Parses data with PacketParser.Json.FromJson&lt;T&gt;. A failure is logged and rethrown
        /// with throw;, so the caller sees the original exception and stack trace, and the
        /// JaegerMonitor is disposed whether the method returns or throws.
        /// </summary>
        public T FromString<T>(string data)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    return PacketParser.Json.FromJson<T>(data);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }

        }

        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public bool Status { get; set; } = true;
    }
}
