using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// A query forwarded to the accounting side: Type names the entity, JsonRequest holds the
    /// filter or item as JSON.
    /// </summary>
    public class ExecuteQueryRequestEventArgs : BaseEventArgs
    {
        public PacketType Type { get; set; }
        public string JsonRequest { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
