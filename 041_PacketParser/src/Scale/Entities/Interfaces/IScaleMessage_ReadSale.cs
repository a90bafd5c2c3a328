using System;

namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Queued request to read sales from a scale memory slot.
    /// </summary>
    public interface IScaleMessage_ReadSale
    {
        int Id { get; set; }

        short Count { get; set; }

        DateTime DateM { get; set; }

        int MemId { get; set; }

        short Priority { get; set; }

        int ScaleId { get; set; }
    }
}
