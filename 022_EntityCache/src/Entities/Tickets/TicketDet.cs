/*
 * Holds one detail row of a ticket, linked by MasterGuid, with source, destination, text, dates
 * and delivery fields. DateSh and NextDateSh are computed from the stored DateTime values on each
 * read. MasterGuid has no index here, unlike in the payment detail rows.
 */
using PacketParser;
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Entities.Interfaces;
using Newtonsoft.Json;

namespace EntityCache.Entities.Tickets
{
    [Serializable]
    public class TicketDet : Serializable<ITicketDet>, ITicketDet, IDeliverableEntity
    {
        #region Fields

        [PrimaryKey]
        public Guid Guid { get; set; }
        public bool Seen { get; set; }
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime DateM { get; set; }

        /// <summary>
        /// Converted through MiladiToShamsi on every read, so it always follows DateM and has no
        /// setter.
        /// </summary>
        public String DateSh => DateM.MiladiToShamsi();

        /// <summary>
        /// Status is not stored and starts false.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public String Source { get; set; }
        public String SourceName { get; set; }
        public String Desc { get; set; }
        public DateTime? NextDateM { get; set; }

        public String NextDateSh => NextDateM.MiladiToCalture();

        public TicketTargetEnum DestinationType { get; set; }


        /// <summary>
        /// Unique, so inserting a second row with the same SerializedData text is rejected.
        /// </summary>
        [Indexed(Unique = true)]
        public String SerializedData { get; set; }
        public DateTime InsertDate { get; set; }

        public String Destination { get; set; }
        /// <summary>
        /// Works as in Ticket: any error is logged, then rethrown unchanged.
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

        #endregion
    }
}
