/*
 * Concrete unit entity that adds nothing to BaseScaleProductVahed.
 */
using PacketParser.Scale.Entities;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleProductVahed : BaseScaleProductVahed
    {
    }
}
