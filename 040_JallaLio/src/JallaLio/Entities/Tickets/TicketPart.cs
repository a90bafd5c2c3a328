/*
 * Maps one ticket part or category to Acc_TicketPart. A part has a required name and description,
 * a ParentGuid, a short Index, a Status flag, typed source and destination strings, and delivery
 * fields with a server status. Tickets is the collection of tickets related to it. Modified starts
 * at the creation time and floors earlier values at now minus twenty years, and FromString
 * deserializes JSON text into any requested type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using JallaLio.Entities.Shared;
using Serilog;

namespace JallaLio.Entities.Tickets
{
    [Table("Acc_TicketPart")]
    public class TicketPart : Serializable<ITicketPart>, ITicketPart
    {
        [Key]
        public Guid Guid { get; set; }
        [NotMapped]
        private DateTime _modified = DateTime.Now;
        public DateTime Modified
        {
            get => _modified;
            set =>
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        [Required]
        public string Name { get; set; }
        /// <summary>
        /// ParentGuid is a plain Guid, so a part with no parent must carry some placeholder value
        /// instead of null.
        /// </summary>
        public Guid ParentGuid { get; set; }
        [Required]
        public string Desc { get; set; }
        public bool Status { get; set; }
        public short Index { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        [Required]
        public string Source { get; set; }
        public TicketTargetEnum DestinationType { get; set; }
        [Required]
        public string Destination { get; set; }
        public string SerializedData { get; set; }
        /// <summary>
        /// Same pattern as in TicketDet: Json.FromJson runs inside a disposable monitor, and any
        /// exception is logged with an empty message and then rethrown unchanged.
        /// </summary>
        public T FromString<T>(string data)
        {
            using var jm = new JaegerMonitor();
            try
            {
                return Json.FromJson<T>(data);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public ICollection<Ticket> Tickets { get; set; }
        public string MetaData { get; set; }
    }
}
