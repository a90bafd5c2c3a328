using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Result of a password recovery request.
    /// </summary>
    public class CustomerPasswordRecoveryResponseEventArgs : BaseEventArgs
    {
        public bool Success { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
