/*
 * Declares write-only progress fields for a sync step, such as status, counts, group and final
 * result, plus a Reset method.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Interfaces.Sync
{
    public interface ISendData2Server
    {
        /// <summary>
        /// Every property has only a setter, so progress cannot be read back through this
        /// interface.
        /// </summary>
        SyncStatus Status { set; }
        ReturnedSaveFuncInfo FinalStatus { set; }
        string ShortMessage { set; }
        int TotalCount { set; }
        int Count { set; }       
        SyncPart Group { set; }

        void Reset();
    }
}
