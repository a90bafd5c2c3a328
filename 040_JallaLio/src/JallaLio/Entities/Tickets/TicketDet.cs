/*
 * Maps one message of a ticket to Acc_TicketDet. A message carries a typed source and destination,
 * a required text, a seen flag, an optional next date, and delivery fields with a server status.
 * MasterGuid holds the owning Ticket's key, and Ticket is its navigation. Modified and DateM start
 * at the creation time and floor any value earlier than twenty years before now at that bound.
 * FromString turns JSON text, such as SerializedData, into any requested type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using JallaLio.Entities.Shared;
using Serilog;

namespace JallaLio.Entities.Tickets
{
    [Table("Acc_TicketDet")]
    public class TicketDet : Serializable<ITicketDet>, ITicketDet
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
        [NotMapped]
        public bool Status { get; }
        public bool Seen { get; set; }
        public Guid MasterGuid { get; set; }
        public DateTime InsertDate { get; set; }
        [Required]
        public string Destination { get; set; }
        [NotMapped]
        private DateTime _DateM = DateTime.Now;
        public DateTime DateM
        {
            get => _DateM;
            set =>
                _DateM = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public TicketTargetEnum SourceType { get; set; }
        [Required]
        public string Source { get; set; }
        [Required]
        public string SourceName { get; set; }
        [Required]
        public string Desc { get; set; }
        public DateTime? NextDateM { get; set; }
        /// <summary>
        /// Recomputed on every read from NextDateM through Calendar.MiladiToCalture, so it changes
        /// whenever NextDateM does and cannot be assigned.
        /// </summary>
        public string NextDateSh => PacketParser.Calendar.MiladiToCalture(NextDateM);
        public TicketTargetEnum DestinationType { get; set; }
        public string SerializedData { get; set; }
        /// <summary>
        /// Parses with PacketParser.Json.FromJson inside a monitor that is disposed on exit. On
        /// failure it logs the exception through Serilog with an empty message, then rethrows it
        /// with its stack intact, so callers still see the error.
        /// </summary>
        public T FromString<T>(string data)
        {
            using var jm = new JaegerMonitor();
            try
            {
                return PacketParser.Json.FromJson<T>(data);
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
        public Ticket Ticket { get; set; }
        public string MetaData { get; set; }
    }
}
