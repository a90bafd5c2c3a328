/*
 * Maps one depot row in Acc_Depot with its name, description, the Manfi and NegativeAmount
 * settings, delivery-tracking fields and a large set of navigation collections. The collections
 * hold rows of other entities that reference a depot, such as barcodes, product-depot relations,
 * order details and kardex entries. None of them is initialized here, so each is null until EF
 * loads it or the caller assigns a collection. Barcode.Depots and PrdAnbarRelation.Depot point
 * back to this type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace JallaLio.Entities
{
    [Table("Acc_Depot")]
    public class Depot : IDepot, IDeliverableEntity
    {

        /// <summary>
        /// The key has no initializer; a new Depot stays Guid.Empty until it is assigned.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Manfi and NegativeAmount sit side by side, and this class does not tie one to the other.
        /// Code that reads either one must know which of the two it depends on.
        /// </summary>
        public bool Manfi { get; set; }
        public ReturnedState NegativeAmount { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Status { get; set; }

        public DateTime Modified { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// These collections have no initializer. Adding to one on a new Depot needs a collection
        /// assigned first, or the call throws a NullReferenceException.
        /// </summary>
        public ICollection<PrdAnbarRelation> PrdAnbarRelations { get; set; }
        public ICollection<OrderDetail> OrderDetailItem { get; set; }
        public ICollection<Barcode> Barcodes { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail> DepotReceiptDetail { get; set; }
        public ICollection<DepEnteghalDet> DepEnteghalDets { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }

        public ICollection<Kardex> Kardexes { get; set; }

        public ICollection<TolidExport> TolidExport { get; set; }
        public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; }
        /// <summary>
        /// مواد اولیه
        /// </summary>
        public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; }
        public ICollection<PrdAnbarGardaniDet> AnbarGardani { get; set; }
        /// <summary>
        /// مواد اولیه مصرفی
        /// </summary>
        public ICollection<TolidMavad> TolidMavad { get; set; }
        public ICollection<TolidSummaryDetail> TolidSummaryDetail { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
    }
}
