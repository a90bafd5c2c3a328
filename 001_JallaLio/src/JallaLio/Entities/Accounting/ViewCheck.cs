using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting
{
    /// <summary>
    /// Maps the ViewCheckM entity to the Acc_ViewCheckM table; every [Required] string below
    /// becomes a non-nullable column, so inserts with a null value fail validation.
    /// </summary>
    [Table("Acc_ViewCheckM")]

    public class ViewCheckM : PacketParser.Entities.IViewCheckM, IDeliverableEntity
    {


        #region Properties
        [Key]
        public System.Guid Guid { get; set; }
        [Required]
        public string BankName { get; set; }
        public decimal Price { get; set; }
        public PacketParser.Entities.ENUMCheck Status { get; set; }
        public System.DateTime DateSanadM { get; set; }
        public System.DateTime DateCheckM { get; set; }
        public System.DateTime DateBargashtORVosolM { get; set; }
        [Required]
        public string DateToPlace { get; set; }
        [Required]
        public string Place { get; set; }
        [Required]
        public string Description { get; set; }
        [Required]
        public string Number { get; set; }
        public System.Guid GuidSanad { get; set; }
        public System.Guid PardakhtGuid { get; set; }
        public bool Personal { get; set; }
        [Required]
        public string HesabNum { get; set; }
        public bool Aval2re { get; set; }
        public long PoshtNomreh { get; set; }
        public System.Guid VisitorGuid { get; set; }
        public DateTime Modified { get; set; }
        public System.Guid PardazandeTafsilGuid { get; set; }
        /// <summary>
        /// Explicit IHasStatus implementation with only a getter and no backing setter, so it
        /// always returns false; EF Core does not map it because it is not a public property.
        /// </summary>
        bool IHasStatus.Status { get; }
        #endregion

        #region Devivery & Bulk Delivery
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
        /// <summary>
        /// DeliveryId, the message columns and HostRefrenced hold the result of the last delivery
        /// attempt to the server, alongside ServerStatus and DeliveryDate.
        /// </summary>
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #endregion 
        public bool IsEnteghali { get; set; }
        /// <summary>
        /// The Sayadi fields have internal setters, so code outside this assembly can read them but
        /// cannot assign them directly; EF Core can still materialise them.
        /// </summary>
        [MaxLength(100)]
        public string Sayadi_Name { get; internal set; }
        [MaxLength(100)]
        public string Sayadi_NationalCode { get; internal set; }
        [MaxLength(100)]
        public string Sayadi_Identity { get; internal set; }
        public bool SayadiRegistered { get; set; }
        public string MetaData { get; set; }

        /// <summary>
        /// [Required] on a nullable DateTime makes the column non-nullable in the schema and
        /// rejects null during validation, even though the CLR type allows null.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }
    }

    [Table("Acc_ViewCheckSh")]
    public class ViewCheckSh : PacketParser.Entities.IViewCheckSh, IDeliverableEntity
    {
        #region Properties
        [Key]
        public System.Guid Guid { get; set; }
        [Required]
        public string Number { get; set; }
        public decimal Price { get; set; }
        public PacketParser.Entities.ENCheckSHStatus ChequeStatus { get; set; }
        [Required]
        public string BankName { get; set; }
        [Required]
        public string CustomerFullName { get; set; }
        public string PardakhtDate { get; set; }
        /// <summary>
        /// Marked obsolete with error=true, so any compiled reference to IDSanad fails to build;
        /// the column remains mapped and GuidSanad is used as the document link.
        /// </summary>
        [Obsolete("", true)]
        public int IDSanad { get; set; }
        public System.Guid GuidSanad { get; set; }
        public bool Aval2re { get; set; }
        public DateTime DateSarresidM { get; set; }
        [Required]
        public string PardakhtDesc { get; set; }
        public DateTime Modified { get; set; }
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
        /// Explicit interface member that always reports true; [NotMapped] keeps it out of the
        /// table.
        /// </summary>
        [NotMapped]
        bool IHasStatus.Status => true;

        /// <summary>
        /// مشخص میکند چک به صورت انتقالی خریداری شده است و یا خیر
        /// </summary>
        public bool IsEnteghali { get; set; }
        /// <summary>
        /// مشخصی کننده این است که چک صیادی
        /// ثبت گردیده است یا خیر
        /// </summary>
        public bool SayadiRegistered { get; set; }
        public string MetaData { get; set; }


        [Required]
        public DateTime? DateUtc { get; set; }
        #endregion


    }


}
