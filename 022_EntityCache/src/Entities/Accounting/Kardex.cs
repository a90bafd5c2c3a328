/*
 * Stock ledger row stored by SQLite-net under its Guid. It records a depot, a product, a date, in
 * and out quantities with prices, and a set of nullable running and profit figures. A source
 * document is identified by SanadGuid, DetailGuid and the SanadType enum.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    /// <summary>
    /// Stock ledger row. The product Guid lives in a private field reached through
    /// GetProductGuid and SetProductGuid. SQLite-net maps properties only, so the field is also
    /// exposed as the ProductGuid property, which is written to and read from the table.
    /// </summary>
    public class Kardex : IKardexProduct
    {
        private Guid productGuid;
        public Guid ProductGuid { get { return productGuid; } set { productGuid = value; } }
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Reads the same backing field that the ProductGuid property uses, so a value set through
        /// either route is seen by both.
        /// </summary>
        public Guid GetProductGuid()
        {
            return productGuid;
        }

        public void SetProductGuid(Guid value)
        {
            this.productGuid = value;
        }
        
        public Guid DepotGuid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// SQLite-net maps decimal to a floating-point column, so these amounts pass through double
        /// precision on save and reload.
        /// </summary>
        public decimal Discount { get; set; }
        public decimal Fare { get; set; }
        public decimal VisitorPrice { get; set; }
        public decimal Tax { get; set; }
        public Guid SanadGuid { get; set; }
        /// <summary>
        /// SanadType is a Document enum, which SQLite-net stores as its integer value unless told
        /// otherwise.
        /// </summary>
        public Document SanadType { get; set; }
        public Guid DetailGuid { get; set; }
        public decimal VorodQT { get; set; }
        public decimal KhorojQT { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Nullable columns start here: a null means no value was set and is kept apart from zero.
        /// </summary>
        public decimal? RemQT { get; set; }
        public decimal? UnitSood { get; set; }
        public decimal? TotalSood { get; set; }
        public decimal? RowSood { get; set; }
        public bool? Invalidated { get; set; }
        public decimal? RemUnitPrice { get; set; }
        public decimal? RowSum { get; set; }
        public decimal? RemTotalPrice { get; set; }
        public Guid? UserGuid { get; set; }
        public string Description { get; set; }
        public string RDescription { get; set; }
        public string ID2 { get; set; }
        public decimal? TotalHazine { get; set; }
        public string Serial { get; set; }
        public decimal? Avarez { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? MoeinGuid { get; set; }
    }
}
