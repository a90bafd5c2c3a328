/*
 * Exposes a single settable string Value for multi-account selection.
 */
namespace PacketParser.PosToPc.Belrotor.Interface
{
    public interface IMultiAccountProvider
    {
        string Value { get; set; }
    }
}
