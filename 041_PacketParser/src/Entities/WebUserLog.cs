namespace PacketParser.Entities
{
    /// <summary>
    /// The receiver of the UserLog packets under the name the context holder gives it: the packets
    /// carry cashier log entries, so it is the cashier log receiver with all its events and
    /// builders.
    /// </summary>
    public class WebUserLog : WebCashierLog
    {
    }
}
