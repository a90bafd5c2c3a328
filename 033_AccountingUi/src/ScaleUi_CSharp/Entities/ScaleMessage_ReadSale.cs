/*
 * Concrete read-sale message that passes its six constructor arguments unchanged to
 * BaseScaleMessage_ReadSale, with a parameterless constructor beside it.
 */
using PacketParser.Scale.Entities;
using System;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleMessage_ReadSale : BaseScaleMessage_ReadSale
    {
        public ScaleMessage_ReadSale()
        {

        }

        public ScaleMessage_ReadSale(int memId, DateTime dateM, short count, string scaleNo, short priority, int x) : base(memId, dateM, count, scaleNo, priority, x)
        {

        }
    }
}
