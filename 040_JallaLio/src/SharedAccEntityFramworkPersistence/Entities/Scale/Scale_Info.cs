/*
 * Maps a Scale_Info row holding settings for one scale: its ScaleGuid, a port and timer interval,
 * an IP address, names, a run of Accounting* flags, a FactorNumber, a connection type and model
 * and serial strings. String lengths are capped by MaxLength except for EndMessage and
 * Description, which declare no limit. The Modified setter keeps timestamps no older than twenty
 * years before local now.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_Info")]
    public class Scale_Info : IScale_Info
    {
        /// <summary>
        /// Holds default(DateTime) until Modified is assigned, since only the setter applies the
        /// floor.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid ScaleGuid { get; set; }

        public int PortNumber { get; set; }

        public int TimerInterval { get; set; }

        [MaxLength(250)]
        public string Name { get; set; }

        /// <summary>
        /// Deleted is a separate flag from Status; the class does not tie one to the other.
        /// </summary>
        public bool Deleted { get; set; }

        public bool SellJamandeh { get; set; }

        /// <summary>
        /// Caps the address text at 20 characters, enough for dotted IPv4 text, which is at most 15
        /// characters.
        /// </summary>
        [MaxLength(20)]
        public string IP { get; set; }

        /// <summary>
        /// No MaxLength here, unlike the other text columns, so no length limit comes from this
        /// class.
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

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Clamps rather than throws: DateTime.MinValue becomes Now minus 20 years as of
                // this assignment.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }

        public string Description { get; set; }
    }

}
