/*
 * Extends IProductCompact with buying prices, sizes and weight, stock state, SEO text, extra units
 * and numbered sale settings. It lists the shared guid, modified and status contracts again, which
 * IProductCompact already inherits.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IProduct : IProductCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        bool AutoSellSt { get; set; }
        /// <summary>
        /// BPercent has four numbered slots, Buy has three plus BuyLast, and all of them are
        /// decimals.
        /// </summary>
        decimal BPercent1 { get; set; }
        decimal BPercent2 { get; set; }
        decimal BPercent3 { get; set; }
        decimal BPercent4 { get; set; }
        decimal Buy1 { get; set; }
        decimal Buy2 { get; set; }
        decimal Buy3 { get; set; }
        decimal BuyLast { get; set; }
        DateTime CreateDate { get; set; }
        string FullContent { get; set; }
        decimal Height { get; set; }
        bool IsSerial { get; set; }
        /// <summary>
        /// KardexPrice is a settable decimal, independent of the Buy values.
        /// </summary>
        decimal KardexPrice { get; set; }
        string Keywords { get; set; }
        string MetaDesc { get; set; }
        ProductMojodiSt Mojodi { get; set; }
        string OtherPics { get; set; }
        string QuickText { get; set; }
        bool ScaleSt { get; set; }
        decimal Score { get; set; }
        /// <summary>
        /// SellKasr and SellSood each run from 1 to 8 as doubles, matching the count of Sell1 to
        /// Sell8 in IProductCompact, although those prices are decimals.
        /// </summary>
        double SellKasr1 { get; set; }
        double SellKasr2 { get; set; }
        double SellKasr3 { get; set; }
        double SellKasr4 { get; set; }
        double SellKasr5 { get; set; }
        double SellKasr6 { get; set; }
        double SellKasr7 { get; set; }
        double SellKasr8 { get; set; }
        double SellSood1 { get; set; }
        double SellSood2 { get; set; }
        double SellSood3 { get; set; }
        double SellSood4 { get; set; }
        double SellSood5 { get; set; }
        double SellSood6 { get; set; }
        double SellSood7 { get; set; }
        double SellSood8 { get; set; }
        /// <summary>
        /// T1 to T8 are eight free string slots with the same numbering.
        /// </summary>
        string T1 { get; set; }
        string T2 { get; set; }
        string T3 { get; set; }
        string T4 { get; set; }
        string T5 { get; set; }
        string T6 { get; set; }
        string T7 { get; set; }
        string T8 { get; set; }
        /// <summary>
        /// V3 and V4 each pair an optional guid with a quantity, like V2Guid and V2Qt in
        /// IProductCompact.
        /// </summary>
        decimal V3Qt { get; set; }
        decimal V4Qt { get; set; }
        decimal Width { get; set; }
        decimal Weight { get; set; }
        Guid? V3Guid { get; set; }
        Guid? V4Guid { get; set; }
        /// <summary>
        /// MasterGuid is nullable, so a product may have no master.
        /// </summary>
        Guid? MasterGuid { get; set; }

        /// <summary>
        /// PartitionId is a short.
        /// </summary>
        short PartitionId { get; set; }
        PayementType PayementType { get; set; }
        string Sku { get; set; }
        string Slug { get; set; }
    }
}
