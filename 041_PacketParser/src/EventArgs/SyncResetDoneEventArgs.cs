using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Tells the other side that a reset of one entity part is finished.
    /// </summary>
    public class SyncResetDoneEventArgs : BaseEventArgs
    {
        public EntityPart SyncPart { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
