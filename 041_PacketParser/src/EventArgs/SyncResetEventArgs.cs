using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Asks the other side to resend the listed items of one entity part.
    /// </summary>
    public class SyncResetEventArgs : BaseEventArgs
    {
        public EntityPart EntityPart { get; set; }
        public List<SyncResetItem> SyncResetItems { get; set; } = new List<SyncResetItem>();

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
