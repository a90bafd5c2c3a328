using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Answer to a finished sync, carrying the server's sync information.
    /// </summary>
    public class SyncDoneResponseEventArgs : BaseEventArgs
    {
        public SyncInformation SyncInfo { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
