/*
 * Fetches one print record for a document guid and its Document type, wrapped with save-function
 * info.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ISanadPrintSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebSanadPrint>> GetAsync(
            Guid asGuid, Document asType, CancellationToken token, string tranName);
    }
}
