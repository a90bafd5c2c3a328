/*
 * Event arguments reporting that a sync finished for one entity part and partition, with a result
 * flag and a message. ToString renders them as JSON.
 */
using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    public class SyncDoneEventArgs : BaseEventArgs
    {
        public EntityPart SyncPart { get; set; }
        public int PartitionId;
        public bool Result { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
