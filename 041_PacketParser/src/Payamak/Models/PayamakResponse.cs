namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// Answer of the messaging API; Value carries what the call returns (a token, a credit, the
    /// statuses ...).
    /// </summary>
    public class PayamakResponse<T>
    {
        public T Value { get; set; }
    }
}
