/*
 * Declares only get/set properties, so each queue implementation decides how a write and its try
 * counters are stored and changed.
 */
using System;

namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Queued write of a product into a scale memory slot, with its retry bookkeeping.
    /// </summary>
    public interface IScaleMessage_WriteMem
    {
        string Barcode { get; set; }

        string Code { get; set; }

        DateTime DateM { get; set; }

        DateTime ExpireDate { get; set; }

        int Id { get; set; }

        short MaxTryCount { get; set; }

        int MemNo { get; set; }

        string Name { get; set; }

        /// <summary>
        /// A DateTime holds no UTC offset, so code that fills and compares it must agree on local
        /// or UTC time.
        /// </summary>
        DateTime NextTry { get; set; }

        string Parameter1 { get; set; }

        string Parameter2 { get; set; }

        string Parameter3 { get; set; }

        string Parameter4 { get; set; }

        int ScaleId { get; set; }

        short St { get; set; }

        short TryCount { get; set; }

        /// <summary>
        /// Being decimal, the price stays exact in base ten, with no binary rounding as double
        /// would give.
        /// </summary>
        decimal UnitPrice { get; set; }

        bool Vazni { get; set; }
    }
}
