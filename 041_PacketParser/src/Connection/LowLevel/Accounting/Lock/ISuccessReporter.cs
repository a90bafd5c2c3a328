/*
 * Exposes one parameterless call with no result for reporting success to whoever holds it.
 */
namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ISuccessReporter
    {
        void ReportSuccess();
    }
}
