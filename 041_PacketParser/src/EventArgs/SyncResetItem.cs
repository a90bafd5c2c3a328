using System;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// One entity named in a sync-reset packet, by its Guid and, where known, its server Id.
    /// </summary>
    public class SyncResetItem
    {
        public Guid Guid { get; set; }
        public long Id { get; set; }
    }
}
