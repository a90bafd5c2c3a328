/*
 * Maps a row of the Global_TicketPart table keyed by Guid, with a required name, an optional
 * parent Guid, an ordinal and its TicketPartDetail rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using PacketParser.Entities;

using SharedAccEntityFramworkPersistence.Entities.Global.Tickets;


namespace JallaLio.Entities.Tickets
{
    [Table("Global_TicketPart")]
    public class TicketPart : Serializable<ITicketPart>, ITicketPart
    {
        [Key]
        public Guid Guid { get; set; }
        private DateTime _modified = DateTime.Now;

        public DateTime Modified
        {
            get => _modified;
            // Dates more than 20 years before now are raised to now minus 20 years, so assigning
            // DateTime.MinValue stores that bound; later dates pass unchanged.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        [Required, MaxLength(500)]
        public string Name { get; set; }
        public Guid? ParentGuid { get; set; }
        public bool Status { get; set; }
        public string MetaData { get; set; }
        public string Description { get; set; }
        public short Ordinal { get; set; }
        public ICollection<TicketPartDetail> TicketPartDetails { get; set; }
    }
}
