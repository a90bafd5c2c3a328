/*
 * Adds to the Product entity the price, discount, technical text, partition and group members that
 * IProductCompact requires. Each is marked [NotMapped], so EF Core neither reads nor writes a
 * column for it. A freshly queried Product has them at zero or null until code copies them in from
 * the separate price, technical and group rows.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities
{
    /// <summary>
    /// The IProduct/IProductCompact members that Acc_Product no longer holds: Remove_Prices_from_Product,
    /// Remove_TechnicalInfo_from_Product and Remove_GroupGuid_from_Product moved prices, technical
    /// fields and the group to their own tables (ProductPriceRelation, PrdTechnical, ProductGroupRelation).
    /// They carry the values in memory between the business object and this row and are not columns.
    /// </summary>
    public partial class Product : IProductCompact
    {
        /// <summary>
        /// Because these are unmapped, EF Core cannot translate a LINQ query that filters or sorts
        /// on them into SQL; such work needs the rows loaded first.
        /// </summary>
        [NotMapped] public decimal Buy1 { get; set; }
        [NotMapped] public decimal Buy2 { get; set; }
        [NotMapped] public decimal Buy3 { get; set; }
        [NotMapped] public decimal BuyLast { get; set; }
        /// <summary>
        /// The SellKasr and SellSood members are double while the prices are decimal, so copying
        /// between them needs an explicit conversion in C#.
        /// </summary>
        [NotMapped] public double SellKasr1 { get; set; }
        [NotMapped] public double SellKasr2 { get; set; }
        [NotMapped] public double SellKasr3 { get; set; }
        [NotMapped] public double SellKasr4 { get; set; }
        [NotMapped] public double SellKasr5 { get; set; }
        [NotMapped] public double SellKasr6 { get; set; }
        [NotMapped] public double SellKasr7 { get; set; }
        [NotMapped] public double SellKasr8 { get; set; }
        [NotMapped] public double SellSood1 { get; set; }
        [NotMapped] public double SellSood2 { get; set; }
        [NotMapped] public double SellSood3 { get; set; }
        [NotMapped] public double SellSood4 { get; set; }
        [NotMapped] public double SellSood5 { get; set; }
        [NotMapped] public double SellSood6 { get; set; }
        [NotMapped] public double SellSood7 { get; set; }
        [NotMapped] public double SellSood8 { get; set; }
        /// <summary>
        /// T1 to T8 line up with TechnicalProductType 1 to 8, so the entry of type CPU, value 6,
        /// belongs in T6, and GapGeri, value 7, in T7.
        /// </summary>
        [NotMapped] public string T1 { get; set; }
        [NotMapped] public string T2 { get; set; }
        [NotMapped] public string T3 { get; set; }
        [NotMapped] public string T4 { get; set; }
        [NotMapped] public string T5 { get; set; }
        [NotMapped] public string T6 { get; set; }
        [NotMapped] public string T7 { get; set; }
        [NotMapped] public string T8 { get; set; }
        [NotMapped] public short PartitionId { get; set; }
        /// <summary>
        /// SellN and SellNQt come in eight numbered pairs, a decimal price and a float quantity,
        /// matching the eight SellKasr and SellSood slots above.
        /// </summary>
        [NotMapped] public decimal Sell1 { get; set; }
        [NotMapped] public float Sell1Qt { get; set; }
        [NotMapped] public decimal Sell2 { get; set; }
        [NotMapped] public float Sell2Qt { get; set; }
        [NotMapped] public decimal Sell3 { get; set; }
        [NotMapped] public float Sell3Qt { get; set; }
        [NotMapped] public decimal Sell4 { get; set; }
        [NotMapped] public float Sell4Qt { get; set; }
        [NotMapped] public decimal Sell5 { get; set; }
        [NotMapped] public float Sell5Qt { get; set; }
        [NotMapped] public decimal Sell6 { get; set; }
        [NotMapped] public float Sell6Qt { get; set; }
        [NotMapped] public decimal Sell7 { get; set; }
        [NotMapped] public float Sell7Qt { get; set; }
        [NotMapped] public decimal Sell8 { get; set; }
        [NotMapped] public float Sell8Qt { get; set; }
        [NotMapped] public Guid GuidGroup { get; set; }
    }
}
