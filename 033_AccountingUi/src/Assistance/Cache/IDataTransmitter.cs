/*
 * A contract with one member, ReplaceSnaadEftetahiye, returning a bool to report its outcome.
 */
namespace AccountingUi.Assistance.Cache;

public interface IDataTransmitter
{
    bool ReplaceSnaadEftetahiye();
}
