using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global
{
    /// <summary>
    /// A post (image or web page) shown between Startdate and EndDate; Kind says where it shows,
    /// Ordinal its place among the others and SlideDisplayDurationSeconds how long a slide stays.
    /// </summary>
    [Table("Global_Post")]
    public class Post : IPost
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public byte[] Image { get; set; }
        public string Link { get; set; }
        public DateTime Startdate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public EnPostKind Kind { get; set; }
        public int Ordinal { get; set; }
        public int SlideDisplayDurationSeconds { get; set; }
    }
}
