using System;

namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// Product as kept for the scales; it is addressed on the scale by CodeOnScale.
    /// </summary>
    public interface IScaleProduct
    {
        string Barcode { get; set; }

        string Code { get; set; }

        string CodeOnScale { get; }

        string Description { get; set; }

        short GroupId { get; set; }

        Guid Guid { get; set; }

        int Id { get; set; }

        bool IsWeight { get; set; }

        string Name { get; set; }

        decimal PriceOriginal { get; set; }

        bool St { get; set; }

        short VahedId { get; set; }
    }
}
