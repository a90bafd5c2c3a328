using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    /// <summary>
    /// A link of the site menu (Acc_HyperLink, Global_ModelContext): its title, address, icon and
    /// style, its parent link and its order under it. Columns from HyperLinkPersistenceRepository's
    /// mapper.
    /// </summary>
    [Table("Acc_HyperLink")]
    public class HyperLink : IHyperLink
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string Category { get; set; }
        public bool Enable { get; set; }
        public string Icon { get; set; }
        public short Order { get; set; }
        public Guid ParentGuid { get; set; }
        public string Style { get; set; }
        public string Target { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
    }
}
