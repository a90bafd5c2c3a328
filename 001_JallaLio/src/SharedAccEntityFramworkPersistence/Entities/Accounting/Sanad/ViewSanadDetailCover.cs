/*
 * Read model mapped to Acc_ViewSanadDetailCover, where each row joins a document line with its
 * debit and credit accounts. Each side is an optional Moein Guid and Tafsil Guid, with the amounts
 * in Debit and Credit. Product, depot, unit, decimal-entity and three extra Tafsil references are
 * nullable Guids, each with a matching navigation property, so a row can leave any of them empty.
 * Modified here is a plain property with no twenty-year clamp, unlike the table entities around
 * it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad
{
    [Table("Acc_ViewSanadDetailCover")]
    public class ViewSanadDetailCover : IViewSanadDetailCover
    {
        /// <summary>
        /// The key is the row Guid, so EF tracks rows by this value.
        /// </summary>
        [Key] public Guid Guid { get; set; }
        /// <summary>
        /// Both sides of the account pair are nullable here, unlike the required Moein Guids on the
        /// cheque entities.
        /// </summary>
        public Guid? DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public DateTime Date { get; set; }
        public Guid AsGuid { get; set; }
        /// <summary>
        /// AsType uses DocumentDet while AsTypeDocument below uses Document, so the row carries
        /// both kinds.
        /// </summary>
        public DocumentDet AsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public Guid? CashierGuid { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public int Id2 { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public decimal Qt { get; set; }
        public decimal Price { get; set; }
        public decimal Qt2 { get; set; }
        public decimal RDiscount { get; set; }
        public decimal RBazaryab { get; set; }
        public string Serial { get; set; }
        public string SanadDesc { get; set; }
        public string RDesc { get; set; }
        public Guid? ProductGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        public Guid? VahedGuid { get; set; }
        /// <summary>
        /// Nullable, so rows without this date leave it empty.
        /// </summary>
        public DateTime? DateMoaser { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal DecimalQt { get; set; }
        public decimal DecimalPrice { get; set; }
        public Guid? DetailGuid { get; set; }
        /// <summary>
        /// Read and written as given, with no clamping.
        /// </summary>
        public DateTime Modified { get; set; }
        public Document AsTypeDocument { get; set; }
        /// <summary>
        /// Not mapped, so it is never stored.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }
        public Guid? TafsilGuid4 { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// Nullable decimal, so an absent value stays null rather than zero.
        /// </summary>
        public decimal? RealAccount { get; set; }
        public JallaLio.Entities.Accounting.Moein DebitMoeinItem { get; set; }
        public JallaLio.Entities.Accounting.Tafsil DebitTafsilItem { get; set; }
        public JallaLio.Entities.Accounting.Moein CreditMoeinItem { get; set; }
        public JallaLio.Entities.Accounting.Tafsil CreditTafsilItem { get; set; }
        public JallaLio.Entities.Accounting.Cashier CashierItem { get; set; }
        public JallaLio.Entities.Accounting.DecimalEntity DecimalItem { get; set; }
        public JallaLio.Entities.Product ProductItem { get; set; }
        public JallaLio.Entities.Depot DepotItem { get; set; }
        public JallaLio.Entities.ProductVahed VahedItem { get; set; }
        /// <summary>
        /// Tafsil2 to Tafsil4 pair with TafsilGuid2 to TafsilGuid4, and each can be null
        /// independently.
        /// </summary>
        public JallaLio.Entities.Accounting.Tafsil Tafsil2 { get; set; }
        public JallaLio.Entities.Accounting.Tafsil Tafsil3 { get; set; }
        public JallaLio.Entities.Accounting.Tafsil Tafsil4 { get; set; }

    }
}
