/*
 * Plain data record for a product group implementing IScaleProductGroup, with a short Id and a
 * status flag.
 */
using PacketParser.Scale.Entities.Interfaces;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleProductGroup : IScaleProductGroup
    {
        public short Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool St { get; set; }
    }
}
