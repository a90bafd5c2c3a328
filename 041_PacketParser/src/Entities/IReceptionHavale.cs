/*
 * Describes a Havale row of a reception with tafsil and moein guids, a number, an ENHavaleType and
 * a quantity with an optional DecimalGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IReceptionHavale : IParDarDet
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        string Number { get; set; }
        ENHavaleType Type { get; set; }

        /// <summary>
        /// These are string terminal and transaction identifiers, with a DateTasviye beside them.
        /// </summary>
        string TerminalId { get; set; }
        string PAN { get; set; }
        string STAN { get; set; }
        string RRN { get; set; }
        string MerchantId { get; set; }
        string MessageId { get; set; }
        DateTime DateTasviye { get; set; }


        /// <summary>
        /// FullDescription is get-only.
        /// </summary>
        string FullDescription { get; }
        decimal Qt { get; set; }
        Guid? DecimalGuid { get; set; }
        DateTime Date { get; set; }
    }
}
