/*
 * Maps an Acc_Decimal row: a named, per-country record with a short abstract, symbol, icon index
 * and its latest price and update time. The collections are the navigation side of links from
 * orders, payments, receptions, ledger and sanad rows and product prices. DecimalUpdateses holds
 * the price history rows that DecimalUpdates points back to through DecimalGuid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_Decimal")]
    public class DecimalEntity : IDecimal
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// MaxLength caps the stored text at 200 characters and [Required] rejects null; Abstract
        /// and Symbol below are capped at 50.
        /// </summary>
        [MaxLength(200)]
        [Required]
        public string Name { get; set; }
        [MaxLength(200)]
        [Required]
        public string Country { get; set; }
        [Required]
        public string Description { get; set; }
        public bool Status { get; set; }
        [MaxLength(50)]
        [Required]
        public string Abstract { get; set; }
        /// <summary>
        /// LastUpdate and LastPrice are plain columns; nothing in this class copies them from the
        /// newest DecimalUpdates row, so they change only when a caller sets them.
        /// </summary>
        public DateTime LastUpdate { get; set; }
        public decimal LastPrice { get; set; }
        public short IconIndex { get; set; }
        public DateTime Modified { get; set; }
        [MaxLength(50)]
        public string Symbol { get; set; }
        public ICollection<OrderDetail> OrderDetailItem { get; set; }
        public ICollection<PardakhtBank> PardakhtBankItem { get; set; }
        public ICollection<PardakhtNaghd> PardakhtNaghdItem { get; set; }
        public ICollection<ReceptionHavale> ReceptionHavaleItem { get; set; }
        public ICollection<ReceptionNaghd> ReceptionNaghdItem { get; set; }
        public ICollection<DecimalUpdates> DecimalUpdateses { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public ICollection<Sanad_Det> SanadDet { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
        public ICollection<ProductDecimalRelation> ProductPrices { get; set; }
    }
}
