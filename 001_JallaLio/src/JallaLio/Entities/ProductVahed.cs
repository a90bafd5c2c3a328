/*
 * Maps the Acc_ProductVahed table, holding a name, description, status, a decimal-sales switch, an
 * optional tax unit Guid and delivery-tracking fields. Its navigation collections reach into stock
 * transfers, order details, production, accounting views, depot receipts and price relations. The
 * Products collection is the many side of Product.VahedItem, so one record here can serve many
 * products. All navigations are non-virtual and are loaded only on request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;

namespace JallaLio.Entities
{
    [Table("Acc_ProductVahed")]
    public class ProductVahed : IPrdVahed, IDeliverableEntity
    {
        [Required]
        public string Description { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Key marks Guid as the primary key even though it is declared after other properties;
        /// declaration order does not choose the key.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Plain setter with no clamp, unlike the twenty-year rule in OrderAbad, Pardakht and
        /// ProductGroup.
        /// </summary>
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Defaults to false for new instances; the initializer restates the bool default.
        /// </summary>
        public bool DecimalSales { get; set; } = false;
        /// <summary>
        /// Nullable, so a record can exist without a tax unit.
        /// </summary>
        public Guid? TaxUnitGuid { get; set; }

        #region Navigation
        public ICollection<DepEnteghalDet> DepEnteghalDets { get; set; }

        public ICollection<OrderDetail> OrderDetailItem { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public ICollection<TolidExport> TolidExport { get; set; }
        public ICollection<TolidFormulaExport> TolidFormulaExport { get; set; }
        public ICollection<TolidFormulaMavad> TolidFormulaMavad { get; set; }
        public ICollection<TolidMavad> TolidMavad { get; set; }
        /// <summary>
        /// Inverse of Product.VahedItem, which makes this the one side of a one-to-many link.
        /// </summary>
        public ICollection<Product> Products { get; set; }

        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad.ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
        public ICollection<DepotReceiptDetail> DepotReceiptDetail { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> ProductPriceRelation { get; set; }


        #endregion
    }
}
