/*
 * Wraps a Shape value as SolidInfo. SolidInfoString translates its GetDisplay text through
 * GetTranslate each time it is read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class SolidInfoForDisplay
    {
        public Shape SolidInfo { get; private set; }

        public string SolidInfoString
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(SolidInfo)); }
        }

        public SolidInfoForDisplay(Shape info)
        {
            this.SolidInfo = info;
        }
    }
}
