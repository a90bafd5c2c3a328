/*
 * Holds one stock-card row as settable properties serialized through its Serializable base, with
 * no methods. Movement values such as VorodQT, KhorojQT and UnitPrice are plain decimals. The
 * remainder, profit and total fields are nullable and stay null until a caller sets them.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One stock-card (kardex) row of a product in a depot: the document, quantities in and out, prices and the remainder.
    /// </summary>
    public class WebKardex : Serializable<WebKardex>
    {
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public DateTime DateM { get; set; }
        public decimal Discount { get; set; }
        public decimal Fare { get; set; }
        public decimal VisitorPrice { get; set; }
        public decimal Tax { get; set; }
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public Guid DetailGuid { get; set; }
        public decimal VorodQT { get; set; }
        public decimal KhorojQT { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// A null RemQT means no value was set, which differs from a remainder of zero.
        /// </summary>
        public decimal? RemQT { get; set; }
        public decimal? UnitSood { get; set; }
        public decimal? TotalSood { get; set; }
        public decimal? RowSood { get; set; }
        public decimal? RemUnitPrice { get; set; }
        public decimal? RowSum { get; set; }
        public decimal? RemTotalPrice { get; set; }
        public Guid? UserGuid { get; set; }
        public string Description { get; set; }
        public string RDescription { get; set; }
        /// <summary>
        /// ID2 is a string here, not a number.
        /// </summary>
        public string ID2 { get; set; }
        public decimal? TotalHazine { get; set; }
        public string Serial { get; set; }
        public decimal? Avarez { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? MoeinGuid { get; set; }
        public decimal AmaniCount { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal V2Qt { get; set; }
        public decimal DiscountPercent { get; set; }
        /// <summary>
        /// Set apart from DiscountPercent; nothing in this class formats one from the other.
        /// </summary>
        public string DiscountPercentString { get; set; }
        public bool KardexAffective { get; set; }
    }
}
