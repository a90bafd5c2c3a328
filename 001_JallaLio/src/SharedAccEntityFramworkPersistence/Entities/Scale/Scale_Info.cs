/*
 * Entity Framework entity for the Scale_Info table that stores one scale's settings. These are its
 * scale Guid, name, shop name, model and serial, IP and port, a timer interval, connection type
 * and a group of boolean options. Deleted is a column of its own next to Status, and Modified is
 * floored at twenty years before now.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Info")]
    public class Scale_Info : IScale_Info
    {
        #region Parameters Table of Info

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public int PortNumber { get; set; }
        public int TimerInterval { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public bool SellJamandeh { get; set; }
        /// <summary>
        /// IP is limited to 20 characters, which holds a dotted IPv4 address of at most 15.
        /// </summary>
        [MaxLength(20)]
        public string IP { get; set; }
        /// <summary>
        /// EndMessage and Description carry no MaxLength, so their column size is the provider's
        /// default for strings.
        /// </summary>
        public string EndMessage { get; set; }
        [MaxLength(250)]
        public string ShopName { get; set; }
        public bool AccountingMemory { get; set; }
        public bool AccountingDate { get; set; }
        public bool AccountingDivision { get; set; }
        public bool AccountingID { get; set; }
        public bool AccountingIP { get; set; }
        public bool MNGLock { get; set; }
        public short FactorNumber { get; set; }
        public short ConnectionType { get; set; }
        [MaxLength(250)]
        public string Model { get; set; }
        [MaxLength(250)]
        public string Serial { get; set; }

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // A Modified earlier than twenty years before now is stored as that bound.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
        #region IHasDescription

        public string Description { get; set; }

        #endregion
    }
}
