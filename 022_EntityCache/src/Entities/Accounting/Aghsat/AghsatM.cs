/*
 * Plain data record mapped to a SQLite table keyed by Guid and handed to the rest of the program
 * through IAghsatAshkhas. Several values are stored twice, once as DateTime and once as a string
 * (DateSh, DateSarResidSh, ReceptionDateSh), and nothing here keeps the two in step. It also
 * stores aggregate fields such as PriceSum, PriceMande and Count beside the row's own Price, so
 * whoever fills the record must set each one.
 */
using PacketParser.Entities;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Aghsat
{
    public class AghsatM : IAghsatAshkhas
    {
        /// <summary>
        /// Guid is the table key and is never generated here, so callers must assign it; two rows
        /// left at Guid.Empty would collide.
        /// </summary>
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public HesabType HType { get; set; }
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public DateTime Date { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// ReceptionGuid and ReceptionDateM are nullable, so a row may carry no ReceptionGuid while
        /// the other Reception fields keep their defaults.
        /// </summary>
        public Guid? ReceptionGuid { get; set; }
        public decimal Price { get; set; }
        public decimal ReceptionSum { get; set; }
        public string ReceptionDescription { get; set; }
        public bool Checked { get; set; }
        public int ReceptionId2 { get; set; }
        public string UserName { get; set; }
        public string FullCode { get; set; }
        public string Code { get; set; }
        public string FullName { get; set; }
        public string ReceptionSanadNo { get; set; }
        public string ReceptionDateSh { get; set; }
        public DateTime? ReceptionDateM { get; set; }
        public string DateSh { get; set; }
        public string DateSarResidSh { get; set; }
        public int TypePardakht { get; set; }
        public string Mounth { get; set; }
        public int Count { get; set; }
        public Guid GuidGroup { get; set; }
        public decimal PriceMande { get; set; }
        public decimal PriceSum { get; set; }
        /// <summary>
        /// ServerStatus and the Delivery fields match those on AghsatSh, but this class does not
        /// declare IDeliverableEntity.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Status starts true for every new instance, including objects the SQLite mapper creates
        /// before it sets the stored column value.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
