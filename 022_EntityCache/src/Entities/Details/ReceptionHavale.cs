/*
 * Stores one detail row under a master with dates, Moein/Tafsil Guids, a price, an ENHavaleType
 * and a set of terminal and message identifiers. All of these are plain SQLite columns except the
 * two members marked [Ignore].
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class ReceptionHavale : IReceptionHavale, IHasMasterGuid
    {
        #region IParHavaleDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Date { get; set; }
        public String DateSh { get; set; }
        public String Description { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public String Number { get; set; }
        public Decimal Price { get; set; }
        public ENHavaleType Type { get; set; }
        //برای دسترس کارت
        public String TerminalId { get; set; }
        public String PAN { get; set; }
        public String STAN { get; set; }
        public String RRN { get; set; }
        public String MerchantId { get; set; }
        public String MessageId { get; set; }
        public DateTime DateTasviye { get; set; }
        public String FullDescription { get; set; }
        public decimal Qt { get; set; }
        public Guid? DecimalGuid { get; set; }
        /// <summary>
        /// Indexed so that all rows of one master can be fetched by MasterGuid.
        /// </summary>
        [Indexed]
        public Guid MasterGuid { get; set; }
        #endregion

        /// <summary>
        /// ShortDescription has only a getter and nothing assigns it, so it always returns null and
        /// is never stored.
        /// </summary>
        [Ignore]
        public string ShortDescription { get; }

        /// <summary>
        /// Status is not stored and starts false on each instance.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
    }
}
