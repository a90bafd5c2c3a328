/*
 * Declares the same save and Guid lookup pair for WebChequeShOperation records.
 */
namespace Server.Core;

public interface IDalChequeShOperation
{
    Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebChequeShOperation> lst, CancellationToken token);
    Task<WebChequeShOperation?> GetAsync(Guid guid, short depId);
}
