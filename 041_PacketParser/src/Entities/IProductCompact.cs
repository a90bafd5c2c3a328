/*
 * Describes the core product fields: code, name, picture, group and unit guids, tax flag, tags,
 * type and server status. Eight numbered sale prices are decimals, while their Qt values are
 * floats, so the quantities carry less precision than the prices. The interface also holds the
 * shared guid, modified and status contracts.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IProductCompact : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        bool Special { get; set; }
        long Code { get; set; }
        string Description { get; set; }
        /// <summary>
        /// DiscountPercent is a plain settable decimal; its range is not limited here.
        /// </summary>
        decimal DiscountPercent { get; set; }
        string IdProduct { get; set; }
        string Name { get; set; }
        string Pic { get; set; }
        decimal Sell1 { get; set; }
        float Sell1Qt { get; set; }
        decimal Sell2 { get; set; }
        float Sell2Qt { get; set; }
        decimal Sell3 { get; set; }
        float Sell3Qt { get; set; }
        decimal Sell4 { get; set; }
        float Sell4Qt { get; set; }
        decimal Sell5 { get; set; }
        float Sell5Qt { get; set; }
        decimal Sell6 { get; set; }
        float Sell6Qt { get; set; }
        decimal Sell7 { get; set; }
        float Sell7Qt { get; set; }
        decimal Sell8 { get; set; }
        float Sell8Qt { get; set; }
        /// <summary>
        /// V2Guid is optional, while V2Qt stays a plain decimal.
        /// </summary>
        Guid? V2Guid { get; set; }
        decimal V2Qt { get; set; }
        Guid GuidGroup { get; set; }
        Guid GuidVahed { get; set; }
        /// <summary>
        /// OrderPoint is a settable decimal.
        /// </summary>
        decimal OrderPoint { get; set; }
        bool IsTax { get; set; }
        string Tags { get; set; }
        EnProductType Type { get; set; }

        ServerStatusForClient ServerStatus { get; set; }
    }
}
