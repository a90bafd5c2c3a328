/*
 * Maps a StimulQuery row with a nullable Guid and Id, RefrencedId, Order and Date. Modified and
 * Status exist only in memory because they are NotMapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global
{
    [Table("StimulQuery")]
    public class StimulQuery : IStimulQuery
    {
        public Guid? Guid { get; set; }
        public int? Id { get; set; }
        public int RefrencedId { get; set; }
        public int Order { get; set; }
        public DateTime Date { get; set; }
        [NotMapped]
        public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; set; }
        /// <summary>
        /// This explicit IHasJustGuid.Guid is a separate auto-property from the public Guid?, so a
        /// value set through the interface is not seen through the class, and the reverse is also
        /// true.
        /// </summary>
        Guid IHasJustGuid.Guid { get; set; }
    }
}
