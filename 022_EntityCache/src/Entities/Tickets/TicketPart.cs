/*
 * Holds one ticket part as a serializable SQLite row. A part can sit under another part through
 * ParentGuid and has its own Index, plus source, destination and delivery fields.
 */
using PacketParser;
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Entities.Interfaces;


namespace EntityCache.Entities.Tickets
{
    [Serializable]
    public class TicketPart : Serializable<ITicketPart>, ITicketPart, IDeliverableEntity
    {
        #region Fields

        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Nullable, so a part can have no parent Guid at all.
        /// </summary>
        public Guid? ParentGuid { get; set; }
        public String Desc { get; set; }
        public bool Status { get; set; }
        public short Index { get; set; }
        
        public TicketTargetEnum SourceType { get; set; }
        public String Source { get; set; }
        
        public TicketTargetEnum DestinationType { get; set; }
        public String Destination { get; set; }
        
        /// <summary>
        /// Unique index: inserting repeated SerializedData text fails.
        /// </summary>
        [Indexed(Unique = true)]
        public String SerializedData { get; set; }
        /// <summary>
        /// Wraps Json.FromJson&lt;T&gt; in a JaegerMonitor scope and logs any exception before
        /// rethrowing it with its stack intact.
        /// </summary>
        public T FromString<T>(string data)
        {
            using (new JaegerMonitor("FromString"))
            {
                try
                {
                    return Json.FromJson<T>(data);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        #endregion

        #region From IHasServerStatus

        /// <summary>
        /// Indexed so that rows can be selected by ServerStatus without a full scan.
        /// </summary>
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public String HostRefrenced { get; set; }
        #endregion
    }
}
