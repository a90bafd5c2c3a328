using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting
{
    /// <summary>
    /// One ledger document row; Debit and Credit are stored separately per row rather than as a
    /// signed amount.
    /// </summary>
    [Table("Acc_ViewSanadDetail")]
    public class ViewSanadDetail : IViewSanadDetail, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        /// <summary>
        /// Backing field for Modified; the clamp in the setter runs whenever EF or code assigns the
        /// property.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public PacketParser.Entities.Document AsType { get; set; }

        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }
        public PacketParser.Entities.SanadSt SanadSt { get; set; }

        public decimal Qt { get; set; }

        public Guid? DecimalGuid { get; set; }

        public string RowDesc { get; set; }

        /// <summary>
        /// در صورتی که خالی باشد به معنی آن است که مرجع آن تنها کل است
        /// غیراینصورت این مشخصه به عنوان مرجع معین می باشد
        /// </summary>
        public Guid KolGuid { get; set; }
        /// <summary>
        /// KolGuid and MoeinGuid are non-nullable, so every row must reference a ledger and
        /// subsidiary account; the four Tafsil levels are optional.
        /// </summary>
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }
        public Guid? TafsilGuid4 { get; set; }
        public Guid CashierGuid { get; set; }

        public DateTime Modified
        {
            get => _modified;
            set
            {
                DateTime modified;
                // Clamps any timestamp older than twenty years to exactly twenty years before now,
                // e.g. DateTime.MinValue becomes Now minus 20 years; this also catches
                // default(DateTime) from unset values. Because Now is read at set time, the
                // clamped value depends on when the row is loaded.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }
        /// <summary>
        /// Not stored; exists only to satisfy the interface and resets to false whenever a row is
        /// loaded.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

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

        public string Serial { get; set; }
        public string MetaData { get; set; }
        public DecimalEntity DecimalItem { get; set; }
        public Kol KolItem { get; set; }
        public Moein MoeinItem { get; set; }
        public Tafsil TafsilItem { get; set; }
        public Tafsil Tafsil2 { get; set; }
        public Tafsil Tafsil3 { get; set; }
        public Tafsil Tafsil4 { get; set; }
        public Cashier CashierItem { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail> DepotReceiptDetail { get; set; }
    }
}
