/*
 * Maps one Acc_Customer row for Entity Framework Core. The attributes set the key, the SQL types
 * of the date and money columns and the lengths of the bounded text columns. The Guid columns pair
 * with the navigation properties at the end, which are linked by the context's configuration. The
 * delivery region satisfies IDeliverableEntity, so each row carries its own sync state beside its
 * business data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Customer;

namespace JallaLio.Entities
{
    /// <summary>
    /// A customer (Acc_Customer). Its Guid is also the Guid of its Tafsil (one-to-one,
    /// Acc_ModelContext.OnModelCreatingTafsil); title, group, role and visitor area are the
    /// lookups of Acc_ModelContext.OnModelCreatingCustomer. Columns from the Acc_Customer
    /// migrations and CustomerPersistenceRepository's mapper.
    /// </summary>
    [Table("Acc_Customer")]
    public class Customer : IHasGuid, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// datetime replaces the provider's default datetime2, so SQL Server rounds times to steps
        /// of about 3 milliseconds and a value read back can differ slightly from the one written.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int IdPath { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string FullName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Description { get; set; }
        public string Zip { get; set; }
        public string EghtesadiNo { get; set; }
        public string CodeMeli { get; set; }
        public string Company { get; set; }
        public string Job { get; set; }
        /// <summary>
        /// MaxLength(450) bounds Email to nvarchar(450) instead of nvarchar(max); User below has
        /// the same bound.
        /// </summary>
        [MaxLength(450)]
        public string Email { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// decimal(18, 3) keeps up to 15 digits before the point and 3 after, so 1234.5678 is
        /// stored as 1234.568.
        /// </summary>
        [Column(TypeName = "decimal(18, 3)")]
        public decimal EtebarCheck { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Etebar { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Date { get; set; }
        public string PicFace { get; set; }
        public string PicSign { get; set; }
        public string Password { get; set; }
        [MaxLength(450)]
        public string User { get; set; }
        public EnPriceType DefPrice { get; set; }
        public bool IsBazaryab { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsEtebari { get; set; }
        public bool Special { get; set; }
        public bool InPlacePayment { get; set; }
        public CustomerType CustType { get; set; }
        public short TafsilLevel { get; set; }
        public float BPercent { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid TitleGuid { get; set; }
        public Guid VisitorGuid { get; set; }
        public Guid SupervisorGuid { get; set; }
        /// <summary>
        /// AreaGuid and RoleGuid are nullable, so a customer may have no area or role; the four
        /// Guid fields above are not nullable, so every row stores one value for each.
        /// </summary>
        public Guid? AreaGuid { get; set; }
        public Guid? RoleGuid { get; set; }
        public EnTaxType TaxType { get; set; }
        public ReturnedState ChequeBargashtiValidation { get; set; }
        public ReturnedState OrderTasvieTimeValidation { get; set; }
        public string PhoneNumbers { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? SendToServerDate { get; set; }

        #region Delivery Properties
        /// <summary>
        /// These are the IDeliverableEntity fields and are separate from SendToServerDate above.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// These navigations are not virtual, so lazy-loading proxies cannot fill them; they stay
        /// null until a query includes them or EF Core fixes them up from tracked rows.
        /// </summary>
        public Tafsil Tafsil { get; set; }
        public CustomerTitle CusTitle { get; set; }
        public CustomerGroup CusGroup { get; set; }
        public CustomerRole Role { get; set; }
        public VisitorArea VisitorArea { get; set; }
        public ICollection<CusCard> CusCard { get; set; }
        public ICollection<CustomerReceiptRelation> CustomerReceipt { get; set; }
    }
}
