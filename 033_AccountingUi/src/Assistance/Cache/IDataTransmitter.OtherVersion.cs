/*
 * Declares a contract with a single member, ReplaceSnaadEftetahiye, which reports its outcome as a
 * bool.
 */
namespace AccountingUi.Assistance.Cache
{
    public interface IDataTransmitter
    {
        bool ReplaceSnaadEftetahiye();
    }
}
