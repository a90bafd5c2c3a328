using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting
{
    /// <summary>
    /// Hierarchical sales-visitor region; ParentGuid links to the parent area and is null for a
    /// root.
    /// </summary>
    [Table("Acc_VisitorArea")] 
    public class VisitorArea : Serializable<IVisitorArea>, PacketParser.Entities.Interfaces.IVisitorArea, IDeliverableEntity
    {
        [NotMapped]
        DateTime _modified;

        [Key]
        public System.Guid Guid { get; set; }
        /// <summary>
        /// Level must lie between 1 and 10 inclusive; this is enforced by validation only, not by
        /// the database schema.
        /// </summary>
        [Required, Range(1, 10)]
        public short Level { get; set; }
        [Required]
        public string Name { get; set; }
        public System.Guid? ParentGuid { get; set; }
        [Required]
        public string Description { get; set; }
        [Required]
        public bool Status { get; set; }
        public DateTime Modified
        {
            get => _modified;
            set
            {
                DateTime modified;
                // Same twenty-year floor on Modified as the other entities; older or default
                // values are raised to Now minus 20 years.
                if (value < DateTime.Now.AddYears(-20))
                    modified = DateTime.Now.AddYears(-20);
                else
                    modified = value;
                _modified = modified;
            }
        }
        [Required]
        public long Code { get; set; }
        /// <summary>
        /// FullCode is stored as a long separately from Code, so it must be kept consistent with
        /// the hierarchy by the code that writes it.
        /// </summary>
        [Required]
        public long FullCode { get; set; }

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

        public ICollection<Customer> Customers { get; set; }
        public string MetaData { get; set; }
    }
}
