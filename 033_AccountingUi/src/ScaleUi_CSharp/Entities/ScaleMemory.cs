/*
 * Concrete scale-memory entity that adds nothing to BaseScaleMemory.
 */
using PacketParser.Scale.Entities;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleMemory : BaseScaleMemory
    {
    }
}
