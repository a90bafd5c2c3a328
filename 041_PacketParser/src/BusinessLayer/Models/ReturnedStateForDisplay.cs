/*
 * Wraps a ReturnedState as Level. LevelForDisplay uses GetDisplay only and is never passed through
 * GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class ReturnedStateForDisplay
    {
        public ReturnedState Level { get; private set; }

        public string LevelForDisplay { get { return PacketParser.Utilities.GetDisplay(Level); } }

        public ReturnedStateForDisplay(ReturnedState level)
        {
            Level = level;
        }
    }
}
