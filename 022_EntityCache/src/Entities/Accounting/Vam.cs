/*
 * Stores one Guid-keyed record with its dates, Zarib, Sum and the Moein/Tafsil Guid pairs for both
 * the Vam and Seporde sides. It also holds optional Pardakht and Aghsat links and up to four Zamen
 * links. Status starts true.
 */
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Vam : IVam, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        /// <summary>
        /// DateSh is plain text beside the DateTime fields. No code in this class keeps it in step
        /// with them.
        /// </summary>
        public string DateSh { get; set; }
        public float Zarib { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public Guid VamMoeinGuid { get; set; }
        public Guid VamTafsilGuid { get; set; }
        public Guid SepordeMoeinGuid { get; set; }
        public Guid SepordeTafsilGuid { get; set; }
        public Guid? AghsatGuid { get; set; }
        public decimal Sum { get; set; }
        public Guid? ZamenGuid1 { get; set; }
        public Guid? ZamenGuid2 { get; set; }
        public Guid? ZamenGuid3 { get; set; }
        public Guid? ZamenGuid4 { get; set; }
        public bool Status { get; set; } = true;
    }
}
