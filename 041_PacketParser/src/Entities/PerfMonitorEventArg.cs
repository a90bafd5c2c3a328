/*
 * An event-argument type derived from EventArgs that carries no data of its own.
 */
namespace PacketParser.Entities
{
    public class PerfMonitorEventArg : System.EventArgs
    {
    }
}
