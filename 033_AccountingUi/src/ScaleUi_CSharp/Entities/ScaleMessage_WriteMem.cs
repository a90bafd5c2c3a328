/*
 * Concrete write-memory message that adds nothing to BaseScaleMessage_WriteMem.
 */
using PacketParser.Scale.Entities;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleMessage_WriteMem : BaseScaleMessage_WriteMem
    {
    }
}
