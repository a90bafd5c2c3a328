using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Confirms that the rows of one entity part and partition were deleted; waiters match on
    /// SyncPart, PartitionId and the connection's HashId.
    /// </summary>
    public class DeleteResponseEventArgs : BaseEventArgs
    {
        public EntityPart SyncPart { get; set; }
        public int PartitionId { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
