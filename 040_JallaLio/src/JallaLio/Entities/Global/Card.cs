/*
 * Maps one display card row of Global_Card. A card holds four text strings, a theme, a tooltip,
 * raw image bytes, a BackColor string, a type, a Target string and a Status flag. Its Modified
 * setter clamps instead of replacing: any value earlier than twenty years before now is stored as
 * exactly that twenty-year bound, so DateTime.MinValue becomes now minus twenty years.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using JallaLio.Entities.Shared;

namespace JallaLio.Entities.Global
{
    [Table("Global_Card")]
    public class Card : ICard
    {

        [Key]
        public Guid Guid { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public string TextString1 { get; set; }
        public string TextString2 { get; set; }
        public string TextString3 { get; set; }
        public string TextString4 { get; set; }
        public EnCardTheme Theme { get; set; }
        public string ToolTipMessage { get; set; }
        public byte[] Image { get; set; }
        public string BackColor { get; set; }
        public EnCardType Type { get; set; }
        public string Target { get; set; }
        public bool Status { get; set; }
    }
}
