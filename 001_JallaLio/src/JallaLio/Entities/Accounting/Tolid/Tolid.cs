using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Tolid
{
    /// <summary>
    /// Production run header. SumMavad, SumMahsol and SumHazine are stored totals and are not
    /// recomputed here from TolidMavad, TolidExport and TolidHazine, so writers must keep them in
    /// step.
    /// </summary>
    [Table("Acc_Tolid")]
    public class Tolid : ITolid, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Unlike the other Tolid tables, this Modified has no twenty-year clamp, so
        /// default(DateTime) can reach the database.
        /// </summary>
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }

        public Guid CashierGuid { get; set; }
        [Required]
        public string Description { get; set; }
        public decimal SumMavad { get; set; }
        public decimal SumMahsol { get; set; }
        public decimal SumHazine { get; set; }
        /// <summary>
        /// Material and product postings each require a Moein account, while the Tafsil accounts
        /// are optional.
        /// </summary>
        public Guid MavadMoeinGuid { get; set; }
        public Guid? MavadTafsilGuid { get; set; }
        public Guid MahsolMoeinGuid { get; set; }
        public Guid? MahsolTafsilGuid { get; set; }
        /// <summary>
        /// وضعیت تحویل اطلاعات به سرور 
        /// این ستون تعیین میکند که داده های جدول به سرور تحویل داده شده اند یا خیر 
        /// نال به معنی تحویل به سرور نداده شده می باشد مابقی به تعداد تلاشهای یونک اطلاق میگردد و بالطبع در صورت 
        /// موفقیت مثبت خواهد شد
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// تاریخ تحویل به سرور در زمانیکه ستاتوس آن 
        /// سبز شود 
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// SanadAffective and KardexAffective are stored flags marking whether this run affects the
        /// ledger document and the stock card.
        /// </summary>
        public bool SanadAffective { get; set; }
        public bool KardexAffective { get; set; }
        public string MetaData { get; set; }
        public short StatusId { get; set; }
        public EnSystem System { get; set; }

        public Cashier Cashier { get; set; }
        public Moein MavadMoein { get; set; }
        public Moein MahsolMoein { get; set; }
        public Tafsil MavadTafsil { get; set; }
        public Tafsil MahsolTafsil { get; set; }
        public ICollection<TolidExport> TolidExport { get; set; }
        public ICollection<TolidMavad> TolidMavad { get; set; }
        public ICollection<TolidHazine> TolidHazine { get; set; }
    }
}
