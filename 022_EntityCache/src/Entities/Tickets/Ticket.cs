/*
 * Holds one ticket as a serializable, deliverable SQLite row with source, destination, ticket
 * status, a seen flag and delivery fields, plus a unique SerializedData column. FromString turns
 * any JSON string into a requested type and does not read the ticket's own fields.
 */
using PacketParser;
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Entities.Interfaces;


namespace EntityCache.Entities.Tickets
{
    [Serializable]
    public class Ticket : Serializable<ITicket>, ITicket, IDeliverableEntity
    {
        #region Fields

        [PrimaryKey]
        public Guid Guid { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public String Source { get; set; }
        public String Title { get; set; }
        public DateTime DateM { get; set; }
        public String DateSh { get; set; }
        public String Desc { get; set; }
        public Guid PartGuid { get; set; }
        public TicketTargetEnum DestinationType { get; set; }
        public String Destination { get; set; }
        public TicketStatusEnum TicketStatus { get; set; }
        /// <summary>
        /// Status starts true for each new ticket unless it is set otherwise.
        /// </summary>
        public bool Status { get; set; } = true;
        public bool Seen { get; set; }
        /// <summary>
        /// Unique index: inserting a second ticket with the same SerializedData text fails, though
        /// SQLite lets several rows hold NULL.
        /// </summary>
        [Indexed(Unique = true)]
        public String SerializedData { get; set; }

        /// <summary>
        /// Deserializes inside a JaegerMonitor scope. On failure the exception is logged and then
        /// rethrown with its original stack, so callers still see it.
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
        [Indexed]
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public String HostRefrenced { get; set; }

        //slave data
        public String SecondSide { get; set; }
        public String DescSecondSide { get; set; }

        public DateTime Modified { get; set; }
        public string LastConversation { get; set; }
        #endregion
    }
}
