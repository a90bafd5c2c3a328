/*
 * Describes one order line with its product name, serial, price type, visitor and Hazine prices,
 * tax and a change state, plus the shared contracts. RowSum, TotalVisitorPrice and DecimalSum are
 * get-only, and the other price fields are settable inputs.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IOrderDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// Price2 is nullable, so it can be unset, unlike the other price fields.
        /// </summary>
        decimal? Price2 { get; set; }


        string Description { get; set; }


        string Serial { get; set; }
        decimal VisitorPrice1 { get; set; }
        decimal VisitorPrice2 { get; set; }
        decimal VisitorPrice3 { get; set; }
        decimal VisitorPrice4 { get; set; }
        decimal TotalVisitorPrice { get; }
        decimal TotalHazinePrice { get; set; }
        decimal Tax { get; set; }
        decimal Avarez { get; set; }

        decimal RowSum { get; }
        decimal V2Price { get; set; }
        decimal Hazine1Price { get; set; }
        decimal Hazine2Price { get; set; }
        decimal Hazine3Price { get; set; }
        decimal Hazine4Price { get; set; }
        decimal Hazine5Price { get; set; }
        /// <summary>
        /// DecimalGuid is optional, while DecimalQt and DecimalPrice are plain decimals that stay
        /// zero when unused.
        /// </summary>
        Guid? DecimalGuid { get; set; }
        decimal DecimalQt { get; set; }
        decimal DecimalPrice { get; set; }
        decimal DecimalSum { get; }
        EnPriceType PriceType { get; set; }
        /// <summary>
        /// OrderDetState records the line's EntityChangeSt.
        /// </summary>
        EntityChangeSt OrderDetState { get; set; }

        string ProductName { get; set; }
    }
}
